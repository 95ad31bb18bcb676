// Plain stand-in for TextMesh Pro's input field: it only holds its text.
using UnityEngine;

namespace TMPro
{
	public class TMP_InputField : MonoBehaviour
	{
		public string text = "";
	}
}
