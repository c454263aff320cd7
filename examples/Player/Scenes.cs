using System.Collections.Generic;
using System.Reflection;
using MainMenu;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The scenes, prefabs and catalogue, built in code as the scene files would hold them.
    /// </summary>
    public static class Scenes
    {
        public const string First = "Splash";
        static GameObject _drinkTile, _ingredientTile;
        static Model.Drinks _drinks;
        static Ingredients _ingredients;
        static ConfirmPopUpData _rateApp;

        public static void Register()
        {
            Application.version = "1.0";
            Application.identifier = "com.example.drink";
            Prefabs();
            Engine.AddScene("Splash", SplashScene);
            Engine.AddScene("Consent", ConsentScene);
            Engine.AddScene("MainMenu", MenuScene);
            Engine.AddScene("Game", GameScene);
            Engine.AddScene("Sandbox", SandboxScene);
        }

        static void Prefabs()
        {
            var canvas = Make("LoadingCanvas", null, true);
            var loader = canvas.AddComponent<SceneLoader>();
            var panel = Make("LoadingPanel", canvas, true);
            panel.SetActive(false);
            var loading = panel.AddComponent<LoadingPannelScriptSim>();
            Set(loading, "slider", panel.AddComponent<Slider>());
            Set(loader, "loadingPannelScript", loading);
            Engine.AddResource("LoadingCanvas", Engine.Asset(canvas));

            _drinks = ScriptableObject.CreateInstance<Model.Drinks>();
            Set(_drinks, "_drinks", new List<Model.Drink>
            {
                DrinkEntry("cola", "Cola", false), DrinkEntry("orange", "Orange Juice", true), DrinkEntry("milk", "Milk", true)
            });
            _ingredients = ScriptableObject.CreateInstance<Ingredients>();
            Set(_ingredients, "_ingredients", new List<Model.Ingredient>
            {
                new Model.Ingredient { id = "lemon", name = "Lemon", icon = Named<Sprite>("lemon"), prefab = IngredientPrefab("Lemon") },
                new Model.Ingredient { id = "ice", name = "Ice", icon = Named<Sprite>("ice"), prefab = IngredientPrefab("Ice") }
            });
            _rateApp = ScriptableObject.CreateInstance<ConfirmPopUpData>();
            Set(_rateApp, "_data", new ConfirmPopUpData.Data
            {
                title = "Rate #APP#", message = "Do you enjoy #APP#? Rate it in the store.", positiveBtnTitle = "Rate", negativeBtnTitle = "Later"
            });

            _drinkTile = Make("DrinkTile", null, true);
            var lockEffect = Make("Lock", _drinkTile, true);
            lockEffect.AddComponent<Image>().sprite = Named<Sprite>("lock");
            Set(_drinkTile.AddComponent<DrinkTileUI>(), "_img", _drinkTile.AddComponent<Image>(), "_lockEffect", lockEffect,
                "_nameTxt", Label(_drinkTile, "Name"));
            _ingredientTile = Make("IngredientTile", null, true);
            Set(_ingredientTile.AddComponent<IngredientTileUI>(), "_img", _ingredientTile.AddComponent<Image>(),
                "_nameTxt", Label(_ingredientTile, "Name"));
            Engine.Asset(_drinkTile);
            Engine.Asset(_ingredientTile);
        }

        /// <summary>Drink, DrinkController with its fill and spill sounds, and a trigger under the surface.</summary>
        static Model.Drink DrinkEntry(string id, string name, bool locked)
        {
            var prefab = Make(name);
            prefab.tag = "Drink";
            prefab.AddComponent<Drink>();
            var controller = prefab.AddComponent<DrinkController>();
            var fill = prefab.AddComponent<AudioSource>();
            fill.clip = Named<AudioClip>("fill");
            var spill = prefab.AddComponent<AudioSource>();
            spill.clip = Named<AudioClip>("spill");
            Set(controller, "_fillAudioSource", fill, "_spillAudioSource", spill);
            var under = prefab.AddComponent<BoxCollider2D>();
            under.isTrigger = true;
            under.size = new Vector2(40, 40);
            under.offset = new Vector2(0, -20);
            Engine.Asset(prefab);
            return (Model.Drink)Set(new Model.Drink(), "_id", id, "_controller", controller, "_name", name,
                "_icon", Named<Sprite>(id), "_locked", locked);
        }

        static Game.Ingredient IngredientPrefab(string name)
        {
            var prefab = Make(name);
            prefab.AddComponent<Rigidbody2D>().drag = .5f;
            prefab.AddComponent<BoxCollider2D>().size = new Vector2(.5f, .5f);
            var ingredient = prefab.AddComponent<Game.Ingredient>();
            Set(ingredient, "_drinkCollideClip", Named<AudioClip>(name + " splash"), "_groundCollideClip", Named<AudioClip>(name + " knock"));
            Engine.Asset(prefab);
            return ingredient;
        }

        static void SplashScene()
        {
            MainCamera();
            Make("GameManager").AddComponent<GameManager>();
            Make("AudioManager").AddComponent<AudioManager>();
            Set(Make("ResourceManager").AddComponent<ResourceManager>(), "_drinks", _drinks, "_ingredients", _ingredients);
            var shared = Make("SharedUIManager", null, true);
            Set(shared.AddComponent<SharedUIManager>(), "_confirmationPopUp", PopUp(shared), "_rateApp", _rateApp);
            Set(Make("LoadTheScene").AddComponent<LoadTheScene>(), "_sceneName", "Consent");
        }

        static void ConsentScene()
        {
            MainCamera();
            var script = Make("ConsentAskScript").AddComponent<ConsentAskScript>();
            var panel = Make("AcceptPanel", script.gameObject, true);
            Set(script, "AcceptPanel", panel);
            Button(panel, "Yes", script.OnCLickYes);
            Button(panel, "No", script.OnCLickNo);
            Button(panel, "Privacy Policy", script.OnClickPrivacyPolicy);
        }

        static void MenuScene()
        {
            MainCamera();
            var node = Make("RewardNode");
            node.AddComponent<RewardNode>();
            var reward = node.AddComponent<MyReward>();
            node.AddComponent<Constant>();
            var canvas = Make("UIManager", null, true);
            var manager = canvas.AddComponent<UIManager>();
            var menu = Make("MainMenuPanel", canvas, true).AddComponent<MainMenuPanel>();
            Button(menu.gameObject, "Play", menu.OnClickPlay);
            Button(menu.gameObject, "More Apps", manager.OnClickMoreApps);
            Button(menu.gameObject, "Rate", manager.OnClickRateApp);
            Button(menu.gameObject, "Privacy", manager.OnClickPrivacy);
            Button(menu.gameObject, "Update GDPR", manager.OnClickUpdateGDPR);
            var exit = Button(menu.gameObject, "Exit", manager.OnClickExit);
            reward.lockall = Button(menu.gameObject, "Unlock All", reward.lockAllBuy);
            var version = Label(menu.gameObject, "Version");
            var selectionObject = Make("SelectionPanel", canvas, true);
            selectionObject.SetActive(false);
            var selection = selectionObject.AddComponent<SelectionPanel>();
            Set(selection, "_drinkTileUI", _drinkTile.GetComponent<DrinkTileUI>(), "_content", Make("Content", selectionObject, true).transform);
            Button(selectionObject, "Back", manager.OnClickExit);
            Set(manager, "_mainMenuPanel", menu, "_selectionPanel", selection, "_confirmationPopUp", PopUp(canvas),
                "_exitButton", exit, "_versionTxt", version);
        }

        static void GameScene()
        {
            MainCamera();
            Set(Make("ScreenEdgeColliderCreator").AddComponent<ScreenEdgeColliderCreator>(), "_material", Named<PhysicsMaterial2D>("Edge"));
            var exit = Make("Exit");
            exit.tag = "Exit";
            exit.transform.position = new Vector3(0, 8);
            var exitBox = exit.AddComponent<BoxCollider2D>();
            exitBox.isTrigger = true;
            exitBox.size = new Vector2(20, 1);
            Make("LevelManager").AddComponent<LevelManager>();
            var canvas = Make("UIManager", null, true);
            var manager = canvas.AddComponent<Game.UIManager>();
            var fill = Button(canvas, "Fill", manager.OnClickFill);
            Button(canvas, "Ingredients", manager.OnClickIngredients);
            Button(canvas, "Back", manager.OnClickBack);
            var panelObject = Make("IngredientsPanel", canvas, true);
            panelObject.SetActive(false);
            var panel = panelObject.AddComponent<IngredientsPanel>();
            Set(panel, "_ingredientTilePrefab", _ingredientTile.GetComponent<IngredientTileUI>(), "_content", Make("Content", panelObject, true).transform);
            Button(panelObject, "Close", panel.HidePanel);
            Set(manager, "_fillBtn", fill.GetComponent<Button>(), "_ingredientsPanel", panel);
        }

        static void SandboxScene()
        {
            MainCamera();
            Set(Make("LineTest").AddComponent<LineTest>(), "_m", 1f, "_c", .5f, "_rotateAroundPoint", new Vector2(1, 0),
                "_rotateAngle", 30f, "_relativePoint", new Vector2(2, 0));
            Set(Make("DrinkCalculatorTest").AddComponent<DrinkCalculatorTest>(), "_volume", 20f, "_angle", 30f);
        }

        static void MainCamera()
        {
            var camera = Make("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
        }

        /// <summary>The pop-up, inactive: message, header, Yes, No and OK.</summary>
        static ConfirmationPopUp PopUp(GameObject parent)
        {
            var popUpObject = Make("ConfirmationPopUp", parent, true);
            popUpObject.SetActive(false);
            var popUp = popUpObject.AddComponent<ConfirmationPopUp>();
            Set(popUp, "topHeaderTxt", Label(popUpObject, "Header"), "messageTxt", Label(popUpObject, "Message"),
                "yesButton", Button(popUpObject, "Yes", popUp.OnClickPositive), "noButton", Button(popUpObject, "No", popUp.OnClickNegative),
                "okButton", Button(popUpObject, "OK", popUp.OnClickPositive));
            return popUp;
        }

        static GameObject Make(string name, GameObject parent = null, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            return go;
        }

        static GameObject Button(GameObject parent, string label, UnityAction onClick)
        {
            var button = Make(label, parent, true);
            button.AddComponent<Button>().onClick.AddListener(onClick);
            Label(button, "Text").text = label;
            return button;
        }

        static Text Label(GameObject parent, string name) => Make(name, parent, true).AddComponent<Text>();

        static T Named<T>(string name) where T : Object, new() => new T { name = name };

        /// <summary>Sets serialized fields, as a scene file would: name, value, name, value...</summary>
        static object Set(object target, params object[] namesAndValues)
        {
            for (var i = 0; i < namesAndValues.Length; i += 2)
            {
                FieldInfo field = null;
                for (var type = target.GetType(); field == null; type = type.BaseType)
                    field = type.GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(target, namesAndValues[i + 1]);
            }
            return target;
        }
    }
}
