/*
 * Awake makes the latest instance the static Instance. The setters overwrite fields without
 * checks, so the colours array stays shared with the caller. Program adds this component beside
 * GameController, whose Awake reads it through GetComponent, so it lives on the kept
 * GameController object.
 */
using UnityEngine;
using SVGImporter;

/// <summary>
/// The colouring state: active colour and instrument, and the picture with its saved colours.
/// </summary>
public class ColorusController : MonoBehaviour
{
    public Color activeColor;
    public InstrumentsList.Instrument currentInstrument;
    public bool isCollectionMenuVisited;
    public bool isContinue;
    public SVGAsset currentImage;
    public Color[] currentImageColors;

    protected static ColorusController _instance;

    public static ColorusController Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void SetActiveColor(Color newColor)
    {
        activeColor = newColor;
    }

    public void SetCurrentInstrument(InstrumentsList.Instrument instrument)
    {
        currentInstrument = instrument;
    }

    public void SetNewImageProperties(SVGAsset image, Color[] colors)
    {
        currentImage = image;
        currentImageColors = colors;
    }
}
