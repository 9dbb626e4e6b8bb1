// Stand-in for the Spine runtime (Spine, Spine.Unity): inert, a skeleton with no bones.
namespace Spine
{
	public class Skeleton
	{
		// An inert skeleton has no bones to find.
		public Bone FindBone(string boneName)
		{
			return null;
		}
	}

	public class Bone
	{
		public float X { get; set; }
		public float Y { get; set; }
	}

	public class Slot
	{
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimator : UnityEngine.MonoBehaviour
	{
		readonly Spine.Skeleton m_Skeleton = new Spine.Skeleton();

		public Spine.Skeleton skeleton => m_Skeleton;
	}
}
