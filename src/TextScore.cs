/*
 * Replaces the assigned TextMesh's text with the given string.
 */
using UnityEngine;

public class TextScore : MonoBehaviour{

	[SerializeField]
	TextMesh m_textmesh;

	public void ShowText( string _Text ){
		m_textmesh.text = _Text;
	}
}
