// Stand-in for Unity's Touch: one finger on the screen (id, phase, screen position in pixels).
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }
}
