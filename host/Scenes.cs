// The scenes the game loads, built as the bare objects and public fields its scripts expect.
// What a scene or prefab held besides (NGUI panels, buttons, labels ...) is made blank where
// the scripts look it up by name.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            EngineLoop.RegisterScene("start", BuildStart);
            EngineLoop.RegisterScene("main", BuildMain);
            EngineLoop.RegisterScene("battle", BuildBattle);
            // The remote-control wiring's optional links (back button, click redirects, scroll arrows) are left
            // empty by the scenes unless a panel sets them.
            EngineLoop.Unwired.UnionWith(new[] { "ControlUITV.backBtn", "ControlUITV.OnClickToOtherBtn", "ControlUITV.ScrollViewUp",
                "ControlUITV.ScrollViewDown", "ControlUITV.ScrollViewLeft", "ControlUITV.ScrollViewRight",
                "TVBtn.OnClickToOtherBtn", "TVBtn.chooseAddYObj" });
        }

        // The title screen: StartMenu with its panels (only "starting" shows at first), the
        // request relay and the music source, which plays on in "main".
        static void BuildStart()
        {
            StartMenu menu = GameObject.Find("StartMenu").AddComponent<StartMenu>();
            menu.loading.SetActive(false);
            menu.error.SetActive(false);
            menu.noticeObj.SetActive(false);
            menu.loadingPanel.SetActive(false);
            GameObject.Find("PHPRequest").AddComponent<MonoComponent>();
            GameObject audio = GameObject.Find("Audio Source");
            audio.AddComponent<AudioSource>();
            audio.AddComponent<DontDestroyOnLoad>();
        }

        // The game: GameApplication over the outside scene under "GameObject" (hidden while a
        // fight runs) and the fight's own object, the NGUI root "UI" and the request relay.
        // HouseObj and GardenObj stay empty: the house and the garden are the prefabs that
        // GameApplication loads under "GameObject" once their panels are set up (the garden needs
        // GardenOperationPanel's trees first).
        static void BuildMain()
        {
            Transform world = GameObject.Find("GameObject").transform;
            GameObject battle = GameObject.Find("Battle");
            battle.AddComponent<MonoComponent>();
            GameObject.Find("UI").AddComponent<MonoComponent>();
            // Panels and notices start hidden until the game shows them.
            foreach (string panel in new[] { "PayPanel", "VipPrivilegePanel", "TopPanel", "MengZhuPanel", "TopRewardPanel", "JiangliPanel",
                "ActivitiesPanel", "SendPanel", "ChangeScenePanel", "CatListPanel", "CatTeamPanel", "CatInfoPanel", "FirstGiftPanel" })
                GameObject.Find("UI/Common/" + panel).SetActive(false);
            foreach (string notice in new[] { "Notice02", "Notice03", "Notice04", "Notice05", "Notice06", "Notice07", "NoticeCode",
                "NoticeGame01", "NoticeGame02", "NoticeHorse", "NoticeHouse", "NoticeOutGame", "NoticePK", "NoticeSend" })
                GameObject.Find("UI/NoticePanel/" + notice).SetActive(false);
            foreach (string panel in new[] { "UI/LoadUI/loadingPanel", "UI/Reward", "UI/NoticeReward", "UI/FightUI/FightOperation/WinPanel", "UI/FightUI/FightOperation/LosePanel",
                "UI/FightUI/FightOperation/PausePanel", "UI/FightUI/FightOperation/WinPanelTop", "UI/OutSideUI/OutSideOperation/PutToyPanel",
                "UI/HouseUI/HouseOperation/PutFurniturePanel" })
                GameObject.Find(panel).SetActive(false);
            Transform ready = ((GameObject)Resources.Load("Prefabs/UI/MatchPanel/MatchReadyPanel")).transform;
            ready.Find("CleanPanel").gameObject.SetActive(false);
            ready.Find("RulePanel").gameObject.SetActive(false);
            // Prefab wiring: these panels' remote focus starts in their list, which comes from the panel.
            foreach (string panel in new[] { "UI/Common/CatListPanel", "UI/Common/CatListPanel/CatDetail/EatInfoPanel", "UI/HouseUI/HouseOperation/ChooseCatPanel",
                "UI/Common/SendPanel/SendDetail/TeamPanel", "UI/Common/ActivitiesPanel" })
            {
                ControlUITV list = GameObject.Find(panel + "/Scroll View").GetComponent<ControlUITV>();
                GameObject.Find(panel).GetComponent<ControlUITV>().DefaultUITV = list;
                list.fromUI = GameObject.Find(panel).GetComponent<ControlUITV>();
            }
            // Hidden until asked for: the team slot picker, and the friendship effect (three flying icons).
            GameObject.Find("UI/Common/CatTeamPanel/BattleMember/UpBattleOperation").SetActive(false);
            GameObject.Find("UI/Common/SendPanel/SendDetail/TeamPanel/BattleMember/UpBattleOperation").SetActive(false);
            Transform play = GameObject.Find("UI/Common/CatListPanel/CatDetail/UpdateFriendShipPanel/play").transform;
            for (int i = 1; i <= 3; i++) play.Find("icon0" + i).gameObject.AddComponent<TweenPosition>();
            play.gameObject.SetActive(false);
            // The garden's plot list, which the tree list checks to plant on the plot picked there.
            GameObject.Find("UI/GardenUI/GardenOperation/PiecePanel").SetActive(false);
            // The quit notice shows five login-gift items; the outside cat list's focus starts in its
            // list; the avatar list holds one head icon a cat.
            Transform gifts = GameObject.Find("UI/NoticePanel/NoticeOutGame/sevendayreward").transform;
            for (int i = 1; i <= 5; i++) gifts.Find("item0" + i);
            Transform choose = ((GameObject)Resources.Load("Prefabs/UI/OutSideOperation/ChooseCatPanel")).transform;
            choose.GetComponent<ControlUITV>().DefaultUITV = choose.Find("Scroll View").GetComponent<ControlUITV>();
            Transform heads = ((GameObject)Resources.Load("Prefabs/UI/SettingPanel/ChooseCat")).transform.Find("Scroll View/UIGrid");
            for (int i = 1; i <= DataManager.GetInstance().catsavedata.catssave.Count; i++) heads.Find("Cat0" + i);
            // The activity page: its tab list holds item1..8, tab itemN shows contentN; the daily
            // missions have a row each, the liveness chests three reward items.
            Transform acts = GameObject.Find("UI/Common/ActivitiesPanel").transform;
            string[] items = new string[8];
            for (int i = 1; i <= 8; i++)
            {
                items[i - 1] = "UIGrid/item" + i;
                acts.Find("Scroll View/UIGrid/item" + i).GetComponent<UIToggledObjects>().activate.Add(acts.Find("Contents/content" + i).gameObject);
            }
            Table(acts.Find("Scroll View"), 1, items);
            for (int i = 1; i <= DataManager.GetInstance().catdata.dailymissons.Count; i++) acts.Find("Contents/content3/Scroll View/UIGrid/item" + i);
            for (int i = 1; i <= 3; i++) acts.Find("Contents/content3/Items/item0" + i);
            // The star chests in a row; the workers, fishers over gardeners; the quit notice's two buttons.
            Table(((GameObject)Resources.Load("Prefabs/UI/MatchPanel/xingxingRewardPanel")).transform, 3, "Reward01", "Reward02", "Reward03");
            int workers = DataManager.GetInstance().catsavedata.account.fisherList.Count;
            string[] icons = new string[workers * 2];
            for (int i = 1; i <= workers; i++)
            {
                icons[i - 1] = "Fisher0" + i;
                icons[workers + i - 1] = "Gardener0" + i;
            }
            Table(GameObject.Find("UI/GardenUI/GardenOperation/WorkerPanel").transform, workers, icons);
            Table(GameObject.Find("UI/NoticePanel/NoticeOutGame").transform, 2, "YesExitBtn", "NoExitBtn");
            // The rewards page's remote focus starts in its achievement list.
            GameObject.Find("UI/Common/JiangliPanel").GetComponent<ControlUITV>().DefaultUITV =
                GameObject.Find("UI/Common/JiangliPanel/Contents/content2/Scroll View").GetComponent<ControlUITV>();
            GameObject.Find("PHPRequest").AddComponent<MonoComponent>();
            GameApplication app = new GameObject("GameApplication").AddComponent<GameApplication>();
            app.OutsideObj = world.Find("Outside").gameObject;
            app.BattleObj = battle;
        }

        // A panel's remote button table (prefab data): the buttons at these paths below the panel, xCount a row.
        static void Table(Transform panel, int xCount, params string[] paths)
        {
            ControlUITV control = panel.GetComponent<ControlUITV>();
            control.buttons = new TVBtn[paths.Length];
            for (int i = 0; i < paths.Length; i++) control.buttons[i] = panel.Find(paths[i]).GetComponent<TVBtn>();
            control.XCount = xCount;
            control.YCount = paths.Length / xCount;
            control.refresh();
        }

        // The fight stage, loaded over "main".
        static void BuildBattle()
        {
            GameObject.Find("battlescene").AddComponent<battlescene>();
        }
    }
}
