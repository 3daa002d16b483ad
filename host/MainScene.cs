// Builds the game's main scene in code, as the engine would load it from the scene file: one object
// for each component that is always present, and only the values the game's code reads from the
// scene (array lengths, the pile positions that drops are measured against, the children found by
// path). The engine stand-in fills every other reference with a blank object.
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class MainScene
    {
        public const float ColumnSpacing = 100, ColumnY = 360, FoundationY = 523;

        static readonly Type[] Managers =
        {
            typeof(GameRoot), typeof(PopupManager), typeof(BackKeyManager), typeof(TimeManager), typeof(WorldmapManager),
            typeof(ArchieveManager), typeof(DeviceChange), typeof(ADController), typeof(AdmobNativeManager), typeof(VungleHelper),
            typeof(IAPHelper), typeof(AppsFlyerScript), typeof(PELDEFENNativeShare), typeof(AutoCompeltePanel),
        };

        public static void Load() => Engine.LoadScene(Build);

        static IEnumerable<GameObject> Build()
        {
            var main = new GameObject("Main");
            main.AddComponent<Canvas>();
            main.AddComponent<CanvasScaler>();
            main.AddComponent<GraphicRaycaster>();
            var page = main.AddComponent<NewGamePage>();

            var ui = Child(main.transform, "UIParent");
            ui.AddComponent<CanvasScaler>();
            page.UIParent = ui.transform;
            var moveItem = Child(Child(ui.transform, "Bottom").transform, "MoveItem").transform;
            foreach (var (name, method) in new[] { ("btnHint", nameof(NewGamePage.OnHintRelease)), ("btnStartGame", nameof(NewGamePage.OnStartGameRelease)),
                ("btnSetting", nameof(NewGamePage.OnSettingRelease)), ("btnDailyChallenge", nameof(NewGamePage.OnChallengeRelease)) })
                Wire(Child(moveItem, name).AddComponent<Button>(), page, method, null);

            // The piles and the card storages share Main's space: card positions are taken from
            // the pile backgrounds' local positions.
            page.dealcardbgground = new Button[7];
            for (int i = 0; i < 7; i++)
                page.dealcardbgground[i] = Pile("Column" + i, main.transform, (i - 3) * ColumnSpacing, ColumnY);
            page.cardCollectionbgground = new Button[4];
            for (int i = 0; i < 4; i++)
                page.cardCollectionbgground[i] = Pile("Foundation" + i, main.transform, (i - 3) * ColumnSpacing, FoundationY);
            page.btnResetBackCards = Pile("Stock", main.transform, 3 * ColumnSpacing, FoundationY);
            // The editor's wiring of the piles: an empty stock recycles the waste, and a release
            // over a column or foundation drops the selected cards there.
            Wire(page.btnResetBackCards, page, nameof(NewGamePage.OnResetBackCardsRelease), null);
            for (int i = 0; i < 7; i++) Wire(page.dealcardbgground[i], page, nameof(NewGamePage.OnCardAreaRelease), i.ToString());
            for (int i = 0; i < 4; i++) Wire(page.cardCollectionbgground[i], page, nameof(NewGamePage.OnCollectAreaRelease), i.ToString());
            page.DealAreaStorageTransforms = new Transform[7];
            page.CollectAreaStorageTransforms = new Transform[4];
            page.CollectEffs = new ParticleSystem[4];
            var lockIcon = Child(main.transform, "btnScreenLockIcon").AddComponent<ScreenLockIcon>();
            lockIcon.LockSprites = new Sprite[2];
            page.btnScreenLockIcon = lockIcon;
            var popStep = Child(main.transform, "btnPopStep");
            page.btnPopStep = popStep.AddComponent<Button>();
            Wire(page.btnPopStep, page, nameof(NewGamePage.OnPopStepRelease), null);
            Child(popStep.transform, "Text").AddComponent<Text>();
            page.btnStyleSetting = (RectTransform)Child(main.transform, "btnStyleSetting").transform;
            Wire(page.btnStyleSetting.gameObject.AddComponent<Button>(), page, nameof(NewGamePage.OnMapBtnRelease), null);
            page.btnWinDealReplay = (RectTransform)Child(main.transform, "btnWinDealReplay").transform;
            Wire(page.btnWinDealReplay.gameObject.AddComponent<Button>(), page, nameof(NewGamePage.ClickShowReplayPanel), null);
            page.btnAutoComplete = Child(main.transform, "btnAutoComplete").transform;
            Wire(page.btnAutoComplete.gameObject.AddComponent<Button>(), page, nameof(NewGamePage.OnAutoCompleteRelease), null);

            var top = new GameObject("TopCanvas");
            top.AddComponent<Canvas>();
            var roots = new List<GameObject> { main, top };
            foreach (var type in Managers)
            {
                var go = new GameObject(type.Name);
                go.AddComponent(type);
                roots.Add(go);
            }
            var popups = roots.Find(g => g.name == nameof(PopupManager)).GetComponent<PopupManager>();
            popups.UiParent = ui.transform;
            popups.TopCanvas = top.transform;
            var autoComplete = roots.Find(g => g.name == nameof(AutoCompeltePanel)).GetComponent<AutoCompeltePanel>();
            autoComplete.PanelTransform = Child(autoComplete.transform, "PanelTransform").transform;
            Wire(Child(autoComplete.PanelTransform, "btnLater").AddComponent<Button>(), autoComplete, nameof(AutoCompeltePanel.OnClick), "0");
            Wire(Child(autoComplete.PanelTransform, "btnComplete").AddComponent<Button>(), autoComplete, nameof(AutoCompeltePanel.OnClick), "1");
            return roots;
        }

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        static void Wire(Button button, UnityEngine.Object target, string method, string argument) =>
            button.onClick.persistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = argument });

        static Button Pile(string name, Transform parent, float x, float y)
        {
            var go = Child(parent, name);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }
    }
}
