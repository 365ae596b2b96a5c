// Stands in for Unity's UI components: each holds the values that the app's scripts set.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Component {
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Scrollbar : Component {
		public float value;
	}

	public class Slider : Component {
		public float value;
	}
}
