/*
 * Checks the tmpCollection scene, where pictures fill the first slots, unused slots hide and
 * SetCurrentImage stores the index in tmpCM, and that ImageData holds its own byte copy.
 */
using SVGImporter;
using UnityEngine.UI;
using Xunit;

public class TmpCollectionScreenTests : ScreenTest
{
    [Fact]
    public void PicturesFillTheFirstSlotsAndCurrentImageIsKept()
    {
        Open("tmpCollection", "CURRENT_COLLECTION_NAME", "Sketches", "CURRENT_COLLECTION", "1");
        Tap("TmpCollection SetNewImages 0");
        Assert.Equal("Sketches", Get<Text>("TmpCollection/CollectionName").text);
        Assert.Equal("a b", Get<SVGRenderer>("Slot0/0/0").vectorGraphics.name + " " + Get<SVGRenderer>("Slot1/0/0").vectorGraphics.name);
        Assert.True(Shown("Slot0") && Shown("Slot1") && !Shown("Slot2"));
        Tap("TmpCollection SetCurrentImage 3");
        Assert.Equal(3, tmpCM.Instance.currentImage);
    }

    [Fact]
    public void ImageDataKeepsItsOwnCopy()
    {
        byte[] bytes = { 1, 2, 3 };
        var image = new tmpCM.ImageData(bytes);
        // Changing the caller's array afterwards must not reach ImageBytes.
        bytes[0] = 9;
        Assert.Equal(new byte[] { 1, 2, 3 }, image.ImageBytes);
    }
}
