// Stand-in for the Unity engine: Canvas and CanvasGroup (kept as state; nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    /// <summary>Honoured by the host's input delivery: blocksRaycasts false stops pointer events, interactable false makes Selectables inert.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        float alphaField = 1f;
        public float alpha { get { return alphaField; } set { alphaField = Mathf.Clamp01(value); } }
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}
