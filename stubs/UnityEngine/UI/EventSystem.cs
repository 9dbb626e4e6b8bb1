// Stand-in for the Unity engine: UnityEngine.EventSystems, the event system, its event data and raycast results.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		// Enabled event systems, in the order they were enabled; current is the first.
		static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				s_EventSystems.RemoveAll(es => es == null);
				return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
			}
			// An event system that is not in the list is ignored without a word here; Unity logs
			// an error for it.
			set
			{
				int index = s_EventSystems.IndexOf(value);
				if (index > 0)
				{
					s_EventSystems.RemoveAt(index);
					s_EventSystems.Insert(0, value);
				}
			}
		}

		protected virtual void OnEnable() { s_EventSystems.Add(this); }
		protected virtual void OnDisable() { s_EventSystems.Remove(this); }

		// Every active raycaster's hits, the topmost first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster module in Object.FindObjectsOfType<BaseRaycaster>())
			{
				if (module != null && module.IsActive())
					module.Raycast(eventData, raycastResults);
			}
			raycastResults.Sort(CompareResults);
		}

		/// <summary>
		/// This stub compares no sorting layers and, for results from different modules, no camera
		/// depth or render priorities, all of which Unity's comparer weighs before sortingOrder.
		/// </summary>
		static int CompareResults(RaycastResult lhs, RaycastResult rhs)
		{
			if (lhs.sortingOrder != rhs.sortingOrder)
				return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
			if (lhs.module == rhs.module && lhs.depth != rhs.depth)
				return rhs.depth.CompareTo(lhs.depth);
			if (lhs.distance != rhs.distance)
				return lhs.distance.CompareTo(rhs.distance);
			return lhs.index.CompareTo(rhs.index);
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	public class BaseEventData
	{
		protected readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingOrder;
		public Vector2 screenPosition;
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
