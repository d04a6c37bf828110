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
            GameObject.Find("PHPRequest").AddComponent<MonoComponent>();
            GameApplication app = new GameObject("GameApplication").AddComponent<GameApplication>();
            app.OutsideObj = world.Find("Outside").gameObject;
            app.BattleObj = battle;
        }

        // The fight stage, loaded over "main".
        static void BuildBattle()
        {
            GameObject.Find("battlescene").AddComponent<battlescene>();
        }
    }
}
