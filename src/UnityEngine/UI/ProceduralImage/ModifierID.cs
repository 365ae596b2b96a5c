/*
 * Class attribute that stores a name string given at construction and returns it through Name.
 */
using System;


namespace UnityEngine.UI.ProceduralImage {

	[AttributeUsage(AttributeTargets.Class)]
	public class ModifierID : Attribute {
		private string name;

		public ModifierID(string name) {
			this.name = name;
		}

		public string Name {
			get {
				return name;
			}
		}

	}

}
