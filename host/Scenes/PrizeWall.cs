// The prize wall ("gs_prize_wall"): racks of shelves holding the prizes of the machines' prize
// lists, the camera rig that moves between racks, the pager and the buttons.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Template for one wall prize: on the Prize layer, with a box collider and a kinematic
    /// rigidbody.
    /// </summary>
    static WallItem WallItemPrefab(string key)
    {
        GameObject prefab = new GameObject(key);
        Engine.MakePrefab(prefab);
        prefab.layer = LayerMask.NameToLayer("Prize");
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<Rigidbody>().isKinematic = true;
        WallItem item = prefab.AddComponent<WallItem>();
        item.key = key;
        // Drops the first three characters and turns underscores into spaces. For example,
        // hh_jersey gives "jersey" and uc_alien_plush gives "alien plush". A key shorter than
        // three characters would make Substring throw.
        item.description = key.Substring(3).Replace('_', ' ');
        return item;
    }

    static void PrizeWall()
    {
        GameObject rig = Make("gs_prize_wall");
        PrizeWallManager wall = rig.AddComponent<PrizeWallManager>();
        Camera camera = Make("Camera", rig.transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        wall.cameraObj = camera.gameObject;
        wall.observeTransform = Point("ObservePoint", rig.transform, 0, 0, 5);
        wall.audioSource = rig.AddComponent<AudioSource>();

        wall.prizeData = ScriptableObject.CreateInstance<WallListData>();
        // Creates one collection per PrizeKeys entry, named by its source, with one WallItem
        // template per key. Collections follow the dictionary's enumeration order.
        wall.prizeData.collections = PrizeKeys.Select(machine => new WallListData.Collection { name = machine.Key, items = machine.Value.Select(WallItemPrefab).ToList() }).ToList();
        GameObject rack = new GameObject("Rack");
        Engine.MakePrefab(rack);
        // Two shelves sit at x = -3. Since y is 2 - 3 * i, Shelf0 is at y 2 and Shelf1 at y -1.
        rack.AddComponent<Rack>().shelves = Enumerable.Range(0, 2).Select(i =>
        {
            Transform shelf = Point("Shelf" + i, rack.transform, -3, 2 - 3 * i, 0);
            return shelf.gameObject.AddComponent<Shelf>();
        }).ToArray();
        wall.rackPrefab = rack;

        RectTransform ui = UI("UI", rig.transform, 1080, 1920);
        ui.gameObject.AddComponent<Canvas>();
        wall.galleryUI = UI("Gallery", ui).gameObject;
        wall.text = Label("Collected", wall.galleryUI.transform);
        wall.pager = UI("Pager", wall.galleryUI.transform).gameObject.AddComponent<Pager>();
        wall.pager.label = Label("Page", wall.pager.transform);
        wall.leftUI = Button("PreviousButton", wall.galleryUI.transform, wall.PreviousRack).gameObject;
        wall.rightUI = Button("NextButton", wall.galleryUI.transform, wall.NextRack).gameObject;
        Button("BackButton", wall.galleryUI.transform, wall.BackToMain);
        wall.selectedUI = UI("Selected", ui).gameObject;
        wall.selectedText = Label("Description", wall.selectedUI.transform);
        Button("BackButton", wall.selectedUI.transform, wall.DidPressBack);
        // The selected view starts hidden while the gallery stays shown.
        wall.selectedUI.SetActive(false);
        wall.fader = ui.gameObject.AddComponent<GraphicFader>();
        // The fader is given only the Collected text.
        wall.fader.graphics = new Graphic[] { wall.text };
        wall.control = UI("PanControl", ui).gameObject.AddComponent<PanControl>();
    }
}
