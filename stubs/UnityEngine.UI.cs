// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): a Button's click is
// onClick.Invoke(), and an Image only keeps its color, as nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();

		// A copy of a button starts with no listeners of the original's.
		internal override Component Copy()
		{
			var copy = (Button)base.Copy();
			copy.onClick = new UnityEvent();
			return copy;
		}
	}

	public class Image : MonoBehaviour
	{
		public Color color;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (var call in listeners.ToArray())
				call();
		}
	}
}
