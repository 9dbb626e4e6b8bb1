// Stand-in for the Unity engine: Animator (keeps the parameters set and the last played state per layer; nothing animates), its state info, parameters and controller asset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; } = "";
		public AnimatorControllerParameterType type { get; set; }
		public float defaultFloat { get; set; }
		public int defaultInt { get; set; }
		public bool defaultBool { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPath;
		internal int m_ShortName;
		internal float m_NormalizedTime;

		public float normalizedTime => m_NormalizedTime;

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash != 0 && (hash == m_FullPath || hash == m_ShortName);
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		// Runtime state, not copied by Instantiate: parameters in the order they were first set, played states.
		[NonSerialized] List<AnimatorControllerParameter> m_Parameters = new List<AnimatorControllerParameter>();
		[NonSerialized] Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorControllerParameter[] parameters => m_Parameters.ToArray();

		// Unity's name hash (CRC-32 of the name).
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		// A parameter is known from its first set on; no value is read back.
		void Set(string name, AnimatorControllerParameterType type)
		{
			if (!m_Parameters.Exists(p => p.name == name))
				m_Parameters.Add(new AnimatorControllerParameter { name = name, type = type });
		}

		public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool); }
		public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float); }
		public void SetInteger(string name, int value) { Set(name, AnimatorControllerParameterType.Int); }

		public void SetLayerWeight(int layerIndex, float weight) { }

		// The controller's states are not known here: every state the code names is taken to exist.
		public bool HasState(int layerIndex, int stateID) => true;

		// Becomes the layer's current state (layer -1: the base layer), known by its short name or its path "Layer.State".
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (layer < 0) layer = 0;
			int dot = stateName.LastIndexOf('.');
			string shortName = dot < 0 ? stateName : stateName.Substring(dot + 1);
			string fullPath = dot < 0 ? (layer == 0 ? "Base Layer" : "Layer " + layer) + "." + stateName : stateName;
			m_States[layer] = new AnimatorStateInfo
			{
				m_FullPath = StringToHash(fullPath),
				m_ShortName = StringToHash(shortName),
				m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime
			};
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return m_States.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default(AnimatorStateInfo);
		}

		public void StopPlayback() { }
	}
}
