// Stands in for NGUI's UIGrid: repositionNow lays the children out in cells on the grid's next Update.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine = 0;
    public bool repositionNow = false;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, pos = maxPerLine > 0 ? i % maxPerLine : i;
            bool h = arrangement == Arrangement.Horizontal;
            Transform t = transform.GetChild(i);
            t.localPosition = new Vector3((h ? pos : line) * cellWidth, -(h ? line : pos) * cellHeight, t.localPosition.z);
        }
    }
}
