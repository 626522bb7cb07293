// Stand-in of Unity's UnityEngine.EventSystems.UIBehaviour: the base of the UI components, with overridable lifecycle methods.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        /// <summary>Called by RectTransform when this object's rect size changes.</summary>
        protected virtual void OnRectTransformDimensionsChange() { }

        internal void NotifyDimensionsChanged()
        {
            OnRectTransformDimensionsChange();
        }

        public virtual bool IsActive()
        {
            return this != null && enabled && gameObject.activeInHierarchy;
        }
    }
}
