/*
 * Each builder creates one scene's objects and wires the references its scripts read by assigning
 * their public fields directly; Program gives Builders to SceneManager as the scene-building hook.
 * Make creates an object under a parent, shown or hidden, and Add does the same and attaches one
 * component. Objects given a null parent become roots in SceneManager.loadedObjects. Children keep
 * their creation order, which Program's index paths rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

// Builds each scene in code, as the scripts read it, when SceneManager.LoadScene asks.
public static class Scenes
{
    /// <summary>
    /// These keys are the only names that load and Start accept.
    /// </summary>
    public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
    {
        ["Collection"] = BuildCollection,
        ["ColoringWorkflow"] = BuildColoringWorkflow,
        ["tmpCollection"] = BuildTmpCollection
    };

    private static GameObject Make(string name, Transform parent, bool shown = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        // Hiding a fresh object calls no OnDisable, since it has no scripts yet.
        go.SetActive(shown);
        return go;
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static void BuildColoringWorkflow()
    {
        var palette = Add<ColorsPalleteController>("Palette", null);
        // The cast holds because every object's first component is a RectTransform.
        palette.PalletePanel = (RectTransform)Add<CanvasGroup>("PalletePanel", palette.transform).transform;
        // There are twenty-three cells and only cell 0 starts on. Each change calls
        // OnPalleteCellClick, whatever the new value.
        for (int i = 0; i < 23; i++)
        {
            Toggle cell = Add<Toggle>("Cell" + i, palette.PalletePanel);
            Add<Image>("Colour", cell.transform);
            cell.isOn = i == 0;
            cell.onValueChanged.AddListener(isOn => palette.OnPalleteCellClick());
        }
        palette.prevPalleteName = Add<Text>("PrevName", palette.transform);
        palette.currentPalletName = Add<Text>("CurrentName", palette.transform);
        palette.nextPalleteName = Add<Text>("NextName", palette.transform);
        Transform list = Add<PalleteListUIScript>("PalleteList", palette.transform).transform;
        // This gives the path PalleteList/ScrollView/Viewport/Content.
        palette.PalletesScrollContent = (RectTransform)Make("Content", Make("Viewport", Make("ScrollView", list).transform).transform).transform;
        for (int i = 0; i < 5; i++)
        {
            // Of entries 0 to 4, only entry 4 is locked: it is half transparent, with its Lock
            // shown at alpha 1.
            bool locked = i % 4 == 0 && i > 0;
            CanvasGroup entry = Add<CanvasGroup>("Entry" + i, palette.PalletesScrollContent);
            entry.alpha = locked ? 0.5f : 1.0f;
            Add<Text>("Name", entry.transform);
            Transform swatches = Make("Swatches", entry.transform).transform;
            for (int j = 0; j < 5; j++)
                Add<Image>("Swatch" + j, swatches);
            Add<CanvasGroup>("Lock", entry.transform).alpha = locked ? 1.0f : 0.0f;
        }
        palette.BottomLockerImage = Add<CanvasGroup>("BottomLocker", palette.transform);

        var textures = Add<BackTexturesController>("Textures", null);
        textures.TextureToggles = Enumerable.Range(0, 4).Select(i => Add<CanvasGroup>("Texture" + i, textures.transform)).ToArray();
        // Each Unlock button is the only child of its texture group, so UnlockButtons[i] belongs
        // to TextureToggles[i].
        textures.UnlockButtons = textures.TextureToggles.Select(toggle => Add<Button>("Unlock", toggle.transform)).ToArray();
        foreach (CanvasGroup toggle in textures.TextureToggles)
            toggle.alpha = 0.5f;
        Add<BottomPanelsPlacementController>("BottomPanel", null);
    }

    private static void BuildCollection()
    {
        var gui = Add<GUIManager>("GUIManager", null);
        // Both dialogs start hidden; GUIManager shows them through SetActive.
        gui.RewardedVideoDialog = Make("RewardedVideoDialog", gui.transform, false);
        gui.LoadingDialogPanel = Make("LoadingDialog", gui.transform, false);

        var images = Add<ImagesContentManager>("Images", null);
        // Prefabs are assets: they sit under a hidden object, so they never wake.
        Transform prefabs = Make("Prefabs", null, false).transform;
        // The tile prefab has a Frame, a Picture with renderer and colour components, and four
        // flag objects that start hidden; Instantiate remaps these references onto each copy.
        var tile = Add<ImageClickListener>("Tile", prefabs);
        tile.RectMaterial = new Material("RectMaterial");
        Make("Frame", tile.transform);
        GameObject picture = Make("Picture", tile.transform);
        picture.AddComponent<SVGRenderer>();
        picture.AddComponent<ColorsModifier>();
        picture.AddComponent<MeshRenderer>();
        tile.NewIcon = Make("NewIcon", tile.transform, false);
        tile.RewardedVideo = Make("RewardedVideo", tile.transform, false);
        tile.BlockedImage = Make("BlockedImage", tile.transform, false);
        tile.PremiumIcon = Make("PremiumIcon", tile.transform, false);
        images.imagePrefab = tile;
        images.adsPrefab = Add<AdsImage>("AdTile", prefabs);
        images.ContentStorage = Make("Content", images.transform).transform;
        images.CollectionName = Add<Text>("CollectionName", images.transform);
    }

    private static void BuildTmpCollection()
    {
        // There are four hidden slots, each Slot/Frame/Picture with an SVGRenderer. All the
        // pictures share one name, so a path reaches them by slot index, as in
        // 'TmpCollection/Content/2/Frame/Picture'.
        var screen = Add<tmpCM>("TmpCollection", null);
        screen.CollectionName = Add<Text>("CollectionName", screen.transform);
        screen.ContentStorage = Make("Content", screen.transform).transform;
        for (int i = 0; i < 4; i++)
            Add<SVGRenderer>("Picture", Make("Frame", Make("Slot" + i, screen.ContentStorage, false).transform).transform);
    }
}
