// Stand-in for the engine's UI (UnityEngine.UI): plain holders of what a screen shows; nothing is
// drawn. A toggle raises its event when isOn changes.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text;
}

public class Image : MonoBehaviour
{
    public Color color = Color.white;
}

public class Button : MonoBehaviour
{
}

public class Toggle : MonoBehaviour
{
    private bool _isOn;

    public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

    public bool isOn
    {
        get => _isOn;
        set
        {
            if (_isOn == value)
                return;
            _isOn = value;
            onValueChanged.Invoke(value);
        }
    }
}
