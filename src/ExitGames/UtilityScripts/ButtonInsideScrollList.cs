/*
 * Lets a button inside a scroll list be pressed without the list scrolling: on pointer down the
 * nearest parent ScrollRect is stopped and disabled, and on pointer up it is enabled again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    public class ButtonInsideScrollList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        ScrollRect scrollRect;

        void Start()
        {
            // Null when no parent has a ScrollRect, and then both handlers do nothing.
            scrollRect = GetComponentInParent<ScrollRect>();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (scrollRect != null)
            {
                scrollRect.StopMovement();
                scrollRect.enabled = false;
            }
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (scrollRect != null && !scrollRect.enabled)
            {
                scrollRect.enabled = true;
            }
        }
    }
}
