/*
 * Switches this object's Text color to HoverColor when the pointer enters and back to NormalColor
 * when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ExitGames.UtilityScripts
{
	[RequireComponent(typeof (Text))]
	public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
	{
		/// <summary>
		/// Fetched once in Awake; RequireComponent ensures a Text is present.
		/// </summary>
		private Text _text;

		public Color NormalColor = Color.white;
	    public Color HoverColor = Color.black;

		public void Awake()
		{
			this._text = GetComponent<Text>();
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			this._text.color = HoverColor;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			this._text.color = NormalColor;
		}
	}
}
