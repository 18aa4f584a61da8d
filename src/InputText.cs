using UnityEngine;

/// <summary>
/// A text entry on the screen; Text is what was typed into it.
/// </summary>
public class InputText : MonoBehaviour
{
	public string Text = string.Empty;
}
