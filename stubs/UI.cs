// Stand-in for Unity's UI components: plain values that nothing draws.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Slider : Component {
		public float value;
	}
}
