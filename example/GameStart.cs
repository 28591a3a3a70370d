// The start: what Unity does at launch (the first scene's kept object, the scenes), and the
// commands a player gives, one a line. Program.cs feeds it standard input; the tests call it.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class GameStart
{
    //游戏服务器地址
    public static string ServerUrl;
    static bool s_OwnServer;

    //登录界面要做的：检查版本，成功后进入大厅
    class Login : EventHandler
    {
        public void HandleEventMsg(EM_GAMEEVENT eventId, object p1, object p2)
        {
            // Unregisters itself before changing scene, so a later CheckVerOk does not switch to
            // the lobby scene a second time.
            ViewBase.m_ControlMgr.m_EventMgr.UnregisterEvent(EM_GAMEEVENT.CheckVerOk, this);
            ViewBase.m_ControlMgr.m_DBMgr.F_ChangeScence("Scence", false, false);
        }
    }

    //watch命令：收到事件时打印
    class Watch : EventHandler
    {
        public void HandleEventMsg(EM_GAMEEVENT eventId, object p1, object p2)
        {
            // The first parameter is added after a space only when it is not null; the second
            // parameter is never printed.
            Console.Out.WriteLine("[event] " + eventId + (p1 != null ? " " + p1 : ""));
        }
    }

    //启动：服务器，新的世界，常驻对象，场景，检查版本
    public static GameObject Setup(string dataPath, string serverUrl = null)
    {
        if (s_OwnServer) GameServer.Server.Stop();
        //没有地址或只有路径(tutorial/): 用服务器替身(在这个路径上)
        s_OwnServer = serverUrl == null || !serverUrl.StartsWith("http");
        ServerUrl = s_OwnServer ? GameServer.Server.Start() + serverUrl : serverUrl;
        Engine.Reset(dataPath);
        // Clears the controller reference left by an earlier Setup before the new persistent
        // objects are loaded.
        ViewBase.m_ControlMgr = null;
        //设备回复的常驻对象DataMgr(PhoneHelper)先建: 统计启动前读好设备设置
        GameObject data = Engine.LoadView("DataMgr");
        // DontDestroyOnLoad keeps both objects alive across the later scene changes.
        GameObject.DontDestroyOnLoad(data);
        GameObject control = Engine.LoadView("ControlManager");
        GameObject.DontDestroyOnLoad(control);
        ControlManager manager = control.GetComponent<ControlManager>();
        // The manager uses the PhoneHelper found on the DataMgr object, and the version check at
        // the end of Setup runs through it.
        manager.m_PhoneHelper = data.GetComponent<PhoneHelper>();
        // TrimEnd removes trailing slashes so the join has exactly one; a base ending in
        // "tutorial/" gives "…tutorial/slot/loading2".
        manager.m_PhoneHelper.m_CheckVerAdd = ServerUrl.TrimEnd('/') + "/slot/loading2";
        // Only these two scene names load a view; the names in the loop below get a loader that
        // does nothing, so changing to them brings no scene content.
        Engine.RegisterScene("Scence", () => Engine.LoadView("Scenes/Scence"));
        Engine.RegisterScene("Game", () => Engine.LoadView("Scenes/Game"));
        foreach (string name in new[] { "UserLogin", "Quit", "test", "MiniGame", "PicksDouble", "PicksMutli", "Redouble", "SameDouble" })
            Engine.RegisterScene(name, () => { });
        Engine.Step();
        // Registered before F_CheckNewVersion is called, so a CheckVerOk raised while the check
        // runs still reaches Login.
        manager.m_EventMgr.RegisterEvent(EM_GAMEEVENT.CheckVerOk, new Login());
        manager.m_PhoneHelper.F_CheckNewVersion();
        return control;
    }

    //执行一条命令，返回要打印的屏幕内容
    public static string Command(string line)
    {
        // At most four words: the fourth keeps the rest of the line with its spaces, so "click Btn
        // OnText hello world" splits into click, Btn, OnText and "hello world".
        string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line prints nothing.
        if (words.Length == 0) return string.Empty;
        switch (words[0])
        {
            case "run":
                float seconds;
                // Seconds are parsed with the invariant culture, so "0.5" works in any locale; a
                // missing or bad value is reported and nothing runs.
                if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) return "no seconds " + (words.Length > 1 ? words[1] : "") + "\n";
                Engine.Run(seconds);
                return string.Empty;
            case "click":
                if (words.Length < 3) return "click needs OBJECT MESSAGE\n";
                GameObject target = Find(words[1]);
                if (target == null) return "no active object " + words[1] + "\n";
                //和NGUI一样：碰撞体关掉的按钮点不到
                Collider hit = target.GetComponent<Collider>();
                if (hit != null && !hit.enabled) return "collider off " + words[1] + "\n";
                // The fourth word, when given, is passed as the single message argument; otherwise
                // the message is sent with none.
                if (words.Length > 3) target.SendMessage(words[2], words[3]);
                else target.SendMessage(words[2]);
                // Each command that acts on the game steps the engine once after acting and before
                // returning.
                Engine.Step();
                return string.Empty;
            case "key":
                // Only the escape key is accepted.
                if (words.Length < 2 || words[1] != "escape") return "unknown key\n";
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return string.Empty;
            case "enter":
                //缺少的关卡列表要做的：设置资源名，进入关卡
                DBManager db = ViewBase.m_ControlMgr.m_DBMgr;
                // The name must be a chapter known to m_MissionDB; otherwise "no machine" is
                // returned and nothing changes.
                if (words.Length < 2 || db.m_MissionDB.F_GetChapterInfoByName(words[1]) == null) return "no machine " + (words.Length > 1 ? words[1] : "") + "\n";
                //和F_ChangeScence一样：正在换场景时不动它
                if (db.V_IfChangeing) return "changing scene\n";
                // For "enter Foo" the pack name and resource name become Foo and the path becomes
                // ms/Foo.assetbundle.
                db.PackName = words[1];
                db.PackNameRes = words[1];
                db.PackPath = "ms/" + words[1] + ".assetbundle";
                db.F_ChangeScence("Game", false, false, false, true);
                return string.Empty;
            case "alert":
                EM_AlertStyle style;
                // The style must name an EM_AlertStyle member; the words after it are rejoined
                // with single spaces as the message, so "alert X hello there" shows "hello there".
                if (words.Length < 2 || !Enum.TryParse(words[1], out style)) return "no alert style " + (words.Length > 1 ? words[1] : "") + "\n";
                ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(style, words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : string.Empty);
                Engine.Step();
                return string.Empty;
            case "close":
                //脚本缺少的弹窗(空白)的按钮要做的：关闭最上面的弹窗
                ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK);
                Engine.Step();
                return string.Empty;
            case "event":
            case "watch":
                //缺少发送者的事件：发送(参数是数字时为int)；或在下次换场景前打印收到的事件
                EM_GAMEEVENT ev;
                if (words.Length < 2 || !Enum.TryParse(words[1], out ev)) return "no event " + (words.Length > 1 ? words[1] : "") + "\n";
                int n;
                // A numeric third word is sent as a boxed int and anything else as the string;
                // "event FastMode 1" passes 1, which handlers that cast the parameter to int need.
                object arg = words.Length < 3 ? null : int.TryParse(words[2], out n) ? (object)n : words[2];
                if (words[0] == "watch") ViewBase.m_ControlMgr.m_EventMgr.RegisterEvent(ev, new Watch());
                else
                {
                    //和Unity一样：接收方的异常只记日志
                    try { ViewBase.m_ControlMgr.m_EventMgr.SendEvent(ev, arg); }
                    catch (Exception e) { Debug.LogException(e); }
                    Engine.Step();
                }
                return string.Empty;
            case "show":
                return Show(words.Length > 1 ? words[1] : null);
            default:
                return "unknown command " + words[0] + "\n";
        }
    }

    //名字(可带路径)后加#N: 第N个(从1起)这样的活动对象, 按show列出的顺序
    static GameObject Find(string name)
    {
        // "Panel/Button#2" splits into the path and 2; with no '#' or a non-number after it,
        // GameObject.Find handles the whole name.
        string[] nth = name.Split('#');
        int n;
        if (nth.Length < 2 || !int.TryParse(nth[1], out n)) return GameObject.Find(name);
        // The path is matched from its last part upward: a transform matches when its name equals
        // the last part, its parent's name the part before, and so on, so "Button" or
        // "Panel/Button" also match deeper objects.
        string[] parts = nth[0].Split('/');
        // GetComponentsInChildren without arguments returns only active transforms, depth first; n
        // counts matches down and the N-th is returned, so "#0" or a negative N finds nothing.
        foreach (GameObject root in Engine.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                Transform p = t;
                int i = parts.Length - 1;
                while (i >= 0 && p != null && p.name == parts[i]) { p = p.parent; i--; }
                if (i < 0 && --n == 0) return t.gameObject;
            }
        return null;
    }

    //显示活动对象及其文字、图片、进度
    public static string Show(string name)
    {
        StringBuilder sb = new StringBuilder();
        if (name != null)
        {
            // Unlike click, the name here goes straight to GameObject.Find and takes no #N suffix.
            GameObject obj = GameObject.Find(name);
            if (obj == null) return "no active object " + name + "\n";
            Show(obj.transform, 0, sb);
        }
        else
        {
            // Inactive roots, and below them inactive children, are left out together with their
            // whole subtree.
            foreach (GameObject root in Engine.Roots())
                if (root.activeSelf) Show(root.transform, 0, sb);
        }
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        // Each level indents two spaces; label text, sprite name, slider value and playing clips
        // follow the name on the same line.
        sb.Append(' ', depth * 2).Append(t.gameObject.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.enabled) sb.Append(" \"").Append(label.text).Append('"');
        UISprite sprite = t.GetComponent<UISprite>();
        // Disabled labels and sprites, and sprites with an empty name, add nothing.
        if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
        UISlider slider = t.GetComponent<UISlider>();
        // "0.##" keeps up to two decimals: 0.5 shows as 0.5, 1 as 1 and 0.333 as 0.33.
        if (slider != null) sb.Append(" (").Append(slider.sliderValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(')');
        // Every playing AudioSource adds its clip name, or an empty name when it has no clip.
        foreach (AudioSource audio in t.gameObject.GetComponents<AudioSource>())
            if (audio.isPlaying) sb.Append(" <playing ").Append(audio.clip != null ? audio.clip.name : "").Append('>');
        sb.Append('\n');
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, depth + 1, sb);
    }
}
