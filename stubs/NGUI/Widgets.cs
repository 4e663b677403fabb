// Replacement for the NGUI UI toolkit's widgets: each holds its state (text, sprite, texture,
// colour, alpha, depth, size, enabled) for the host to read; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public int depth;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha { get { return color.a; } set { color.a = value; } }

    public void SetDimensions(int w, int h) {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget {
    public string text = string.Empty;
}

public class UISprite : UIWidget {
    public string spriteName;
}

public class UITexture : UIWidget {
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour {
    public bool isEnabled = true;
    public string normalSprite;
}

/// <summary>Lays its active children out in a row, in child order, one cell apart.</summary>
public class UIGrid : MonoBehaviour {
    public float cellWidth = 100f;

    public void Reposition() {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf) {
                child.localPosition = new Vector3(index++ * cellWidth, 0f, 0f);
            }
        }
    }
}

public class UICamera : MonoBehaviour {
    /// <summary>The widget under the touch, set by the host; null when none.</summary>
    public static GameObject hoveredObject;
}

/// <summary>NGUI's real-time clock: the engine stand-in's one simulated clock.</summary>
public static class RealTime {
    public static float time { get { return Engine.time; } }
    public static float deltaTime { get { return Engine.deltaTime; } }
}
