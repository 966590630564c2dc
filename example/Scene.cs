// The Unity player's part: builds the game's scene as Unity would load it, one GameObject per
// singleton, every serialized field wired by reflection, the board, the popups closed and the loader shown.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// SHOW lists these names as open while visible; Build scales all but PreeLoader to zero, so
    /// only the loader shows at start.
    /// </summary>
    public static readonly string[] Popups = { "Lucky12_GameInfo_Manager", "Luky12_Congratulation", "CommenMSG", "WinValueBox", "SpinX_Value_OBJ", "PreeLoader" };
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// The GameObject is named after the component type, which is how GameObject.Find reaches the
    /// popups at the end of Build.
    /// </summary>
    static T Add<T>() where T : Component, new() => new GameObject(typeof(T).Name).AddComponent<T>();
    static T Child<T>(Component parent, string name) where T : Component, new()
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform);
        return obj.AddComponent<T>();
    }
    static void Set(object target, string field, object value) => target.GetType().GetField(field, Fields).SetValue(target, value);

    public static void Build(string userId, int port)
    {
        Host.Clear();
        Add<GS>()._userData.Id = userId;
        Add<Casino_Config>();
        // SocketHandler connects with ServerPort in Awake, so the port has to be set before Awake
        // is called.
        Set(Add<SocketHandler>(), "ServerPort", port);
        Add<SocketEventManager>();
        Add<Lucky12_EventSetup>();
        Add<Luky12_Congratulation>();
        Add<CommenMSG>();
        Add<PreeLoader>();
        Add<Lucky12_GameInfo_Manager>();
        Lucky12_Manager manager = Add<Lucky12_Manager>();

        Lucky12_SoundManager sound = Add<Lucky12_SoundManager>();
        Set(sound, "BG", Array.ConvertAll(new[] { "music" }, n => new AudioClip { name = n }));
        Set(sound, "SFX", Array.ConvertAll(new[] { "click", "spin", "win", "timer" }, n => new AudioClip { name = n }));

        Lucky12_CardHistoryManager history = Add<Lucky12_CardHistoryManager>();
        List<Image> cards = new List<Image>(), types = new List<Image>();
        // Ten slots of history; SET_HISTO stops at the end of these lists, so extra history
        // entries are skipped.
        for (int i = 0; i < 10; i++)
        {
            cards.Add(Child<Image>(history, "History" + i + "_Card"));
            types.Add(Child<Image>(history, "History" + i + "_Type"));
        }
        Set(history, "Card_List", cards);
        Set(history, "Type_List", types);

        foreach (string wheel in new[] { "Name", "Type" })
        {
            // The manager gets both the wheel's GameObject and its spinner under matching names,
            // e.g. Spinner_Name_Circle and Spinner_CardName.
            LuckySpin12Card spinner = new GameObject("Spinner_" + wheel + "_Circle").AddComponent<LuckySpin12Card>();
            Set(manager, "Spinner_" + wheel + "_Circle", spinner.gameObject);
            Set(manager, "Spinner_Card" + wheel, spinner);
        }
        // Named as in Popups, so the closing step at the end finds and hides it; SpinX_Value_OBJ
        // below likewise.
        Transform winBox = new GameObject("WinValueBox").transform;
        Set(manager, "CenterWinCardName", Child<Image>(winBox, "CenterWinCardName"));
        Set(manager, "CenterWinType", Child<Image>(winBox, "CenterWinType"));
        Transform spinX = new GameObject("SpinX_Value_OBJ").transform;
        Child<Image>(spinX, "SpinX_Value");
        Set(manager, "SpinX_Value_OBJ", spinX.gameObject);
        Text playLabel = Child<Text>(manager, "Play_leble");
        playLabel.text = "PLAY";
        Set(manager, "Play_leble_List", new List<GameObject> { playLabel.gameObject });

        // The board: card boxes on a grid of suits (x) and ranks (y), a Row box left of each rank,
        // a Column box below each suit. AllBox_LIST keeps this order: saved bets point into it.
        List<KQJ_Number_Henlder> boxes = new List<KQJ_Number_Henlder>();
        for (int rank = 11; rank <= 13; rank++)
        {
            // A card box's index is (rank - 11) * 4 + suit and its position is (suit + 1, rank -
            // 10) times 100, e.g. f-12 is index 5 at (200, 200).
            for (int suit = 0; suit < 4; suit++) { BOX("cfkl"[suit] + "-" + rank, "cfkl"[suit] + "-" + rank, suit + 1, rank - 10, boxes); }
        }
        for (int rank = 11; rank <= 13; rank++)
        {
            // FindAll runs at once, so it reads rank's current value; e.g. Row-Q takes c-12, f-12,
            // k-12 and l-12, since a Row type never ends in a dash and a rank.
            Set(BOX("Row-" + "JQK"[rank - 11], "Row", 0, rank - 10, boxes), "Line_BOX_LIST", boxes.FindAll(b => b.BoxType.EndsWith("-" + rank)));
        }
        for (int suit = 0; suit < 4; suit++)
        {
            // Column boxes sit at y 0 under their suit; e.g. Column-k takes k-11, k-12 and k-13.
            Set(BOX("Column-" + "cfkl"[suit], "Column", suit + 1, 0, boxes), "Line_BOX_LIST", boxes.FindAll(b => b.BoxType.StartsWith("cfkl"[suit] + "-")));
        }
        // 19 boxes: 0 to 11 are cards, 12 to 14 are Row-J, Q, K, and 15 to 18 are Column-c, f, k,
        // l.
        Set(manager, "AllBox_LIST", boxes);
        Set(manager, "Last_BETBOX_LIST", new List<KQJ_Number_Henlder>());

        // The remaining serialized fields: a component on a GameObject of their own, as the scene
        // holds them; a Button's GameObject also carries an Image.
        for (int i = 0; i < Host.Behaviours.Count; i++)
        {
            MonoBehaviour behaviour = Host.Behaviours[i];
            foreach (FieldInfo field in behaviour.GetType().GetFields(Fields))
            {
                // Only null fields that Unity would serialize, public or marked SerializeField,
                // are filled, so those wired above are kept; value-type fields are never null and
                // are skipped.
                if (field.GetValue(behaviour) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) { continue; }
                if (field.FieldType.IsSubclassOf(typeof(Component)))
                {
                    GameObject obj = new GameObject(field.Name);
                    obj.transform.SetParent(behaviour.transform);
                    if (field.FieldType == typeof(Button)) { obj.AddComponent<Image>(); }
                    // AddComponent<T> is closed over the field's type by reflection, since T is
                    // known only at run time.
                    field.SetValue(behaviour, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(obj, null));
                }
            }
        }
        // Take starts disabled, the state the CLAIM event also puts it back in.
        manager.BTN_TAKE.interactable = false;
        foreach (string popup in Popups)
        {
            if (popup != "PreeLoader") { GameObject.Find(popup).transform.localScale = Vector3.zero; }
        }
    }

    /// <summary>
    /// The 100 by 100 collider is centred on the box's position, so a click at that position lands
    /// on this box; list order sets the box's index.
    /// </summary>
    static KQJ_Number_Henlder BOX(string name, string type, int x, int y, List<KQJ_Number_Henlder> list)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x * 100, y * 100, 0);
        obj.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        KQJ_Number_Henlder box = obj.AddComponent<KQJ_Number_Henlder>();
        box.BoxType = type;
        box.Txt_MyBet = Child<Text>(box, name + " bet");
        list.Add(box);
        return box;
    }
}
