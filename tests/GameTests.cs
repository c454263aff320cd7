/*
 * Drives the whole game through Play's scripted commands (frames, clicks, keys, tilts, scene
 * loads, and screen and gizmo dumps) and checks the drink it creates: filling, tilting and
 * spilling, ingredients falling through it, the stored sound setting, going back to the menu and
 * the debug lines. Most tests enter through EnterGame, then continue with Play.Then and search the
 * text it returns; a few also call the game's classes directly. Two helpers turn a dumped gizmo
 * line into a Line and measure the area of View lying under a line, View being the region the
 * asserts treat as the screen.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// The numbers match an orthographic camera of size 5 at the origin on the stub's 1080×1920
    /// screen: half height 5, half width 5·1080/1920 = 2.8125, so x runs -2.8125..2.8125 and y
    /// -5..5.
    /// </summary>
    static readonly Rect View = new Rect(-2.8125f, -5f, 5.625f, 10f);

    static DrinkController Drink => LevelManager.Instance.DrinkController;

    /// <summary>Starts the game and picks the cola.</summary>
    static string EnterGame(params string[] commands)
    {
        Play.Run("frames 40", "click Yes", "frames 2", "click Play", "click Cola", "frames 1");
        return Play.Then(commands);
    }

    /// <summary>The area of the view under a line that is not vertical.</summary>
    static float AreaUnder(Line line)
    {
        // Midpoint rule over 2000 strips of width 5.625/2000, each adding the line's height above
        // View's bottom clamped to 0..10; a level line at y = 3 gives 8 × 5.625 = 45, the volume
        // the tests expect after a fill.
        const int steps = 2000;
        var area = 0f;
        for (var i = 0; i < steps; i++)
            area += Mathf.Clamp(line.GetY(View.x + (i + .5f) * View.width / steps) - View.y, 0, View.height) * View.width / steps;
        return area;
    }

    static Line Drawn(string gizmo)
    {
        // Takes the first four numbers of a dump such as "line (-10.00, -9.50) (10.00, 10.50) ..."
        // as the two end points, dropping the colour's numbers; that example gives slope 20/20 = 1
        // and intercept -9.5 + 10 = 0.5. Equal x coordinates would make the slope infinite, so
        // only non-vertical lines may be passed.
        var n = Regex.Matches(gizmo, @"-?[\d.]+").Take(4).Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
        var m = (n[3] - n[1]) / (n[2] - n[0]);
        return new Line(m, n[1] - m * n[0]);
    }

    [Fact]
    public void EnteringTheGameMakesTheChosenDrinkEmptyAtTheBottom()
    {
        var screen = EnterGame("screen");
        Assert.Equal("Cola(Clone)", Drink.name);
        Assert.Equal(0f, Drink.Volume);
        // (0.00, -5.00) is the middle of View's bottom edge, and up (0, 1) means the drink stands
        // untilted.
        Assert.Contains("Cola(Clone) at (0.00, -5.00) up (0.00, 1.00)", screen);
        Assert.Contains("  Fill\n", screen);
    }

    [Fact]
    public void FillRaisesTheVolumeOverItsDurationWithItsSound()
    {
        // Nine frames of 1/60 s are 0.15 s, half the fill, so the volume must lie between 40% and
        // 60% of FillVolume while the fill sound plays and Fill is absent from the dump.
        var screen = EnterGame("key F", "frames 9", "screen");
        Assert.True(Drink.Filling);
        Assert.InRange(Drink.Volume, Drink.Drink.FillVolume * .4f, Drink.Drink.FillVolume * .6f);
        Assert.Contains("Cola(Clone) playing fill", screen);
        Assert.DoesNotContain("  Fill\n", screen);

        // A second Fill while filling does not restart it: 0.3 s is 18 frames.
        screen = Play.Then("key F", "frames 11", "screen");
        Assert.False(Drink.Filling);
        // 9 + 11 = 20 frames pass the 18-frame fill, so filling has ended at 45, compared to three
        // decimals, with the fill sound stopped and Fill still absent.
        Assert.Equal(45f, Drink.Volume, 3);
        Assert.DoesNotContain("playing fill", screen);
        Assert.DoesNotContain("  Fill\n", screen);
    }

    [Fact]
    public void TiltTurnsTheSurfaceAndGravityAndKeepsTheVolume()
    {
        EnterGame("click Fill", "frames 30", "tilt 0.34 -0.94", "frames 120");
        // Tilting by (0.34, -0.94) should turn up the opposite way, to (-0.34, 0.94); that
        // vector's length is about 0.9996, so it is normalized before comparing.
        var direction = new Vector2(-0.34f, 0.94f).normalized;
        var drink = Drink.Drink;
        Assert.Equal(direction.x, drink.transform.up.x, 2);
        Assert.Equal(direction.y, drink.transform.up.y, 2);
        // The surface must pass through the drink's position to three decimals, and the area under
        // it must still be the 45 filled, to one decimal since AreaUnder only approximates it.
        Assert.Equal(0f, drink.TopLine.GetDistanceToPoint(drink.transform.position), 3);
        Assert.Equal(45f, Drink.Volume, 3);
        Assert.Equal(45f, AreaUnder(drink.TopLine), 1);
        // Gravity is expected along -up at the stub's default strength 9.81, which is along the
        // tilt vector itself.
        Assert.Equal(-direction.x * 9.81f, Physics2D.gravity.x, 2);
        Assert.Equal(-direction.y * 9.81f, Physics2D.gravity.y, 2);
    }

    [Fact]
    public void TiltedFarTheDrinkSpillsUntilEmpty()
    {
        var screen = EnterGame("click Fill", "frames 30", "tilt 0.8 -0.6", "frames 60", "screen");
        Assert.Contains("Cola(Clone) playing spill", screen);
        var before = Drink.Volume;
        Play.Then("frames 1");
        // One more frame must lose exactly the calculator's flow rate through the lower-right
        // corner times deltaTime, 1/60 s.
        DrinkCalculator.OutFlow(View, Drink.Drink.TopLine, Corner.LowerRight, out var exceed, out var pressure);
        Assert.Equal(before - DrinkCalculator.CalculateFlowRate(exceed, pressure) * Time.deltaTime, Drink.Volume, 3);

        var emptied = new List<string>();
        Drink.DrinkEmptyed += controller => emptied.Add(controller.name);
        System.Action relayed = () => emptied.Add("LevelManager");
        // DrinkEmtyed is static, so the handler is removed in finally and does not outlive this
        // test.
        LevelManager.DrinkEmtyed += relayed;
        try
        {
            // Turned over, it empties.
            Play.Then("tilt 0.2 1");
            // At most 60 rounds of 60 frames, 60 s of game time, stopping as soon as the volume
            // reaches zero.
            for (var i = 0; i < 60 && Drink.Volume > 0; i++) Play.Then("frames 60");
            // Each event must fire exactly once, the LevelManager relay before the controller's
            // own.
            Assert.Equal(new[] { "LevelManager", "Cola(Clone)" }, emptied);
            screen = Play.Then("frames 60", "screen");
            Assert.DoesNotContain("playing spill", screen);
            Assert.Contains("  Fill\n", screen);
        }
        finally { LevelManager.DrinkEmtyed -= relayed; }
    }

    [Fact]
    public void IngredientsFallThroughTheDrinkLandAndFallOutWhenTurnedOver()
    {
        var screen = EnterGame("click Fill", "frames 30", "click Ingredients", "screen");
        Assert.Contains("IngredientTile(Clone) sprite lemon\n        Name \"Lemon\"\n      IngredientTile(Clone) sprite ice\n        Name \"Ice\"", screen);
        screen = Play.Then("click Lemon", "screen");
        Assert.DoesNotContain("IngredientsPanel", screen);
        var lemon = GameObject.Find("Lemon(Clone)").GetComponent<Rigidbody2D>();
        // The lemon appears 0.3 above View's top edge at 5, and within the middle half of its
        // width, ±1.40625 in x.
        Assert.Equal(5.3f, lemon.transform.position.y, 3);
        Assert.InRange(lemon.transform.position.x, -View.width / 4, View.width / 4);

        var output = Play.Then("frames 60");
        Assert.Contains("Sound Lemon splash", output);
        Assert.Equal(.5f, lemon.gravityScale);
        Assert.Equal(1f, lemon.drag);
        // 150 frames later it knocks with y between -4.90 and -4.99, just above View's bottom at
        // -5.
        Assert.Matches(@"Sound Lemon knock at \(-?[\d.]+, -4\.9\d\)", Play.Then("frames 150"));

        Play.Then("tilt 0.1 1", "frames 300");
        // The overloaded == makes a destroyed lemon compare equal to null once it has fallen out.
        Assert.True(lemon == null);

        Assert.DoesNotContain("IngredientsPanel", Play.Then("click Ingredients", "click Close", "screen"));
        // The panel must close both by its Close button and by Escape, the latter checked after
        // one more frame.
        Assert.DoesNotContain("IngredientsPanel", Play.Then("click Ingredients", "key Escape", "frames 1", "screen"));
    }

    [Fact]
    public void SoundSettingIsStoredAndSilencesTheGame()
    {
        var changes = new List<bool>();
        System.Action<bool> listener = changes.Add;
        AudioManager.SoundStateChanged += listener;
        try
        {
            Play.Run("frames 40", "click Yes", "frames 2");
            var output = Play.Capture(() =>
            {
                AudioManager.IsSoundEnable = false;
                AudioManager.IsSoundEnable = false;
            });
            // Setting false twice stores 0 once and raises one event, so a repeated value must
            // neither write nor notify.
            Assert.Equal("PlayerPrefs IsSoundEnable = 0\n", output);
            Assert.Equal(new[] { false }, changes);

            output = Play.Then("click Play", "click Cola", "frames 1", "click Fill", "frames 5", "screen", "frames 30",
                "click Ingredients", "click Lemon", "frames 120", "tilt 0.8 -0.6", "frames 60", "screen");
            // With sound off, no dump shows a source playing and no PlayClipAtPoint line appears,
            // even through fill, splash and spill.
            Assert.DoesNotContain("playing", output);
            Assert.DoesNotContain("Sound", output);
            AudioManager.IsSoundEnable = true;
            Assert.Equal(new[] { false, true }, changes);
        }
        finally { AudioManager.SoundStateChanged -= listener; }
    }

    [Fact]
    public void BackLoadsTheMainMenu()
    {
        Assert.Contains("== MainMenu", EnterGame("click Back", "frames 1", "screen"));
    }

    [Fact]
    public void GizmosDrawTheSurfaceAndTheLineTools()
    {
        // With the drink empty, the only gizmo is a white horizontal line at y = -5, View's
        // bottom.
        Assert.Equal("line (-10.00, -5.00) (10.00, -5.00) RGBA(1.00, 1.00, 1.00, 1.00)", EnterGame("gizmos").Trim());

        // The first five Sandbox gizmos are compared as text; the sixth is parsed with Drawn, and
        // its area is compared at precision 0, both sides rounded to whole units.
        var gizmos = Play.Then("load Sandbox", "frames 1", "gizmos").Trim().Split('\n');
        // LineTest: y = x + 0.5; turned 30 degrees around (1, 0); the nearest point to (1, 0); relative to (2, 0).
        Assert.Equal(new[]
        {
            "line (-10.00, -9.50) (10.00, 10.50) RGBA(1.00, 1.00, 1.00, 1.00)",
            "sphere (1.00, 0.00) 0.20 RGBA(1.00, 1.00, 1.00, 1.00)",
            "line (-10.00, -36.95) (10.00, 37.69) RGBA(1.00, 0.00, 1.00, 1.00)",
            "line (1.00, 0.00) (-0.02, 0.27) RGBA(0.00, 1.00, 0.00, 1.00)",
            "line (-10.00, -7.50) (10.00, 12.50) RGBA(1.00, 0.92, 0.02, 1.00)"
        }, gizmos.Take(5));
        // DrinkCalculatorTest: the surface for a volume of 20 at 30 degrees.
        Assert.Equal(20f, AreaUnder(Drawn(gizmos[5])), 0);
    }
}
