// Stands in for the Unity engine: the UI components the scripts touch. They hold their state;
// setting a Dropdown's value raises onValueChanged, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public virtual string text { get; set; } = string.Empty;
	}

	public class RawImage : Behaviour
	{
	}

	public class Dropdown : Behaviour
	{
		public class DropdownEvent : UnityEvent<int>
		{
		}

		int selected;

		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		public int value
		{
			get { return selected; }
			set
			{
				if (selected != value)
				{
					selected = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
