// Stand-in for the SVG importer (SVGImporter), a renderer that is not rebuilt: an SVGAsset reads an
// .svg file's canvas size, its layers (the root's child elements) and their shapes; SVGRenderer
// holds a picture and draws nothing.
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace SVGImporter;

public class SVGAsset : Object
{
    public Rect canvasRectangle;
    public SVGLayer[] layers;

    public SVGAsset(string text)
    {
        XElement root = XElement.Parse(text);
        string[] viewBox = ((string)root.Attribute("viewBox") ?? "0 0 0 0").Split(' ');
        canvasRectangle = new Rect { width = (float?)root.Attribute("width") ?? XmlConvert.ToSingle(viewBox[2]), height = (float?)root.Attribute("height") ?? XmlConvert.ToSingle(viewBox[3]) };
        layers = root.Elements().Select(layer => new SVGLayer
        {
            shapes = (layer.HasElements ? layer.Descendants().Where(e => !e.HasElements) : new[] { layer })
                .Select(shape => new SVGShape { depth = (float?)shape.Attribute("depth") ?? 0.0f }).ToArray()
        }).ToArray();
    }
}

public class SVGLayer
{
    public SVGShape[] shapes;
}

public class SVGShape
{
    public float depth;
}

public class SVGRenderer : MonoBehaviour
{
    public SVGAsset vectorGraphics;

    public void UpdateRenderer()
    {
    }
}
