/*
 * Forwards the layout system's horizontal and vertical self-layout calls on this RectTransform to
 * the assigned UIPositionFitter, and does nothing when none is assigned. ExecuteInEditMode makes
 * this happen in the editor as well.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanretor.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class UIPositionFitterCaller : UnityEngine.EventSystems.UIBehaviour, ILayoutSelfController
    {
        public UIPositionFitter parent;

        public void SetLayoutHorizontal()
        {
            if (this.parent != null)
            {
                parent.SetLayoutHorizontal();
            }
        }

        public void SetLayoutVertical()
        {
            if (this.parent != null)
            {
                parent.SetLayoutVertical();
            }
        }
    }

}
