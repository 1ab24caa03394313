/*
 * Drives the game the way a player would: Program.Start and Program.Run feed it commands, and each
 * test then checks the scene through Object.FindObjectOfType, Engine.sceneObjects and text
 * captured from the console. Most tests first call Expedition to reach the play scene, and some
 * build an extra scene of their own with Engine.Build. Parallel runs are turned off for the whole
 * assembly because Console.SetOut replaces one process-wide writer, and the engine state and the
 * random generator are static and shared by all tests. AssertRoad holds the checks that apply to
 * every road layout.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, through the scenes that the host builds and the commands it
/// takes, then the rules those jobs rest on.
/// </summary>
public class JobTests
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Starts at the main menu and sends "play"; the first test shows that this loads build index
    /// 1, the scene nearly every other test works in.
    /// </summary>
    static void Expedition()
    {
        Program.Start();
        Program.Run("play");
    }

    /// <summary>
    /// What the program writes while action runs.
    /// </summary>
    static string Output(Action action)
    {
        // The old writer is kept so that finally can put it back even when action throws;
        // otherwise later tests would write into a StringWriter that nobody reads.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches, so "a yeet b yeet" splits into three
    /// pieces and counts 2; an empty text splits into one piece and counts 0.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>
    /// What holds for every road: it starts on the bottom-left road corner, turns at the right and
    /// top sides (or a bump beyond them), each tile is one cell from the one before, the last
    /// beside the first, no cell twice, and the tiles and their RoadData pair up.
    /// </summary>
    static void AssertRoad(float cell = 1)
    {
        TileManager tiles = Find<TileManager>();
        Vector3[] at = tiles.roadTiles.Select(t => t.transform.position).ToArray();
        Assert.True(at[0] == Find<GenerateRoad>().grid.GetWorldPosition(1, 1));
        // The horizontal spread in cells has to come out as 13 or 14, and the vertical one below
        // as 4 or 5; the windows allow for float error and for a bump one cell past the usual
        // side.
        Assert.InRange((at.Max(p => p.x) - at[0].x) / cell, 12.9f, 14.1f);
        Assert.InRange((at.Max(p => p.y) - at[0].y) / cell, 3.9f, 5.1f);
        for (int i = 0; i < at.Length; i++)
        {
            // The modulo pairs the last tile with the first, so the road has to close into a loop;
            // precision 3 compares the step after rounding to three decimals.
            Assert.Equal(cell, (at[(i + 1) % at.Length] - at[i]).magnitude, 3);
            // Uses the approximate Vector3 ==, so two tiles closer than 1e-5 count as the same
            // cell.
            Assert.Single(at, p => p == at[i]);
            // roadTiles and roadDatas are parallel lists, so index i in one has to match index i
            // in the other.
            Assert.Same(tiles.roadTiles[i].GetComponent<RoadData>(), tiles.roadDatas[i]);
        }
    }

    [Fact]
    public void MainMenuPlayLoadsTheExpeditionAndQuitEnds()
    {
        Program.Start();
        Program.Run("play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find<LoopManager>());

        // Goes back to the menu first, because "quit" is a menu command.
        Program.Start();
        Assert.Contains("Quit", Output(() => Program.Run("quit")));
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void RoadIsLaidAtLoadAndRLaysANewOne()
    {
        string log = Output(Expedition);
        AssertRoad();
        TileManager tiles = Find<TileManager>();
        // Each tile logs exactly one creation line while the scene loads.
        Assert.Equal(tiles.roadTiles.Count, Count(log, "Created road tile"));

        GameObject[] old = tiles.roadTiles.ToArray();
        Program.Run("r");
        AssertRoad();
        // Laying a new road has to remove every earlier tile from the scene, not just add new ones
        // beside them.
        Assert.DoesNotContain(Engine.sceneObjects, old.Contains);
        Assert.Equal(tiles.roadTiles.Count, Engine.sceneObjects.Count(o => o.GetComponent<RoadData>() != null));

        // The same road at half the game scale, in a scene of its own.
        GenerateRoad expedition = Find<GenerateRoad>();
        Camera view = Camera.main;
        Program.Start();
        // Only gameScale changes, to half of the expedition's value; the camera and the road
        // settings are copied over, so any difference in the result comes from the scale, and
        // AssertRoad then expects cells of 0.5.
        Engine.Build(() =>
        {
            Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographicSize = view.orthographicSize;
            camera.aspect = view.aspect;
            GameObject managers = new GameObject("Managers");
            managers.AddComponent<TileManager>();
            GenerateRoad road = managers.AddComponent<GenerateRoad>();
            road.roadTile = expedition.roadTile;
            road.gameScale = ScriptableObject.CreateInstance<FloatValue>();
            road.gameScale.Value = expedition.gameScale.Value / 2;
            road.width = expedition.width;
            road.height = expedition.height;
            road.roadXOffset = expedition.roadXOffset;
            road.roadYOffset = expedition.roadYOffset;
        });
        AssertRoad(0.5f);
    }

    [Fact]
    public void MPrintsYeetAboutHalfTheTimes()
    {
        Expedition();
        // At about half the time, 200 presses would give around 100. The window is wide because
        // the shared generator has no seed.
        string log = Output(() => Enumerable.Range(0, 200).ToList().ForEach(i => Program.Run("m")));
        Assert.InRange(Count(log, "yeet"), 70, 135);
    }

    [Fact]
    public void DayClockRunsOnlyWhileLoopingAndWarpMultipliesIt()
    {
        Expedition();
        LoopManager loop = Find<LoopManager>();
        Program.Run("wait 1");
        Assert.Equal(LoopManager.GameState.Planning, loop.gameState);
        Assert.Equal(0, loop.dayProgress);

        Program.Run("space");
        Program.Run("wait 1");
        Assert.Equal(LoopManager.GameState.Looping, loop.gameState);
        // One second of looping brings the clock to 10.2. With warp on, the next second adds 20.2,
        // which gives 30.4.
        Assert.Equal(10.2f, loop.dayProgress, 2);

        Program.Run("toggle 2");
        Program.Run("wait 1");
        Assert.Equal(30.4f, loop.dayProgress, 2);

        // Set just below 100. The next two warped frames have to wrap the clock back to near zero
        // (0.4) instead of letting it pass 100.
        loop.dayProgress = 99.9f;
        Program.Run("wait 0.04");
        Assert.Equal(0.4f, loop.dayProgress, 2);

        Program.Run("space");
        Program.Run("wait 1");
        Assert.Equal(LoopManager.GameState.Planning, loop.gameState);
        // Back in Planning the clock stops where it was.
        Assert.Equal(0.4f, loop.dayProgress, 2);
    }

    [Fact]
    public void HeroWalksTheRoadInOrderAndCountsALap()
    {
        Expedition();
        PlayerPath hero = Find<PlayerPath>();
        Vector3[] road = Find<TileManager>().roadTiles.Select(t => t.transform.position).ToArray();
        int start = Array.FindIndex(road, p => p == hero.transform.position);
        Assert.InRange(start, 0, road.Length - 1);

        Program.Run("space");
        // Warp makes the lap take fewer frames. The 5000-frame cap stops the loop if loopCount
        // never rises, and the assert after the loop then fails.
        Program.Run("toggle 2");
        int last = start;
        for (int frame = 0; Find<LoopManager>().loopCount == 0 && frame < 5000; frame++)
        {
            Vector3 before = hero.transform.position;
            Program.Run("wait 0.02");
            Vector3 moved = hero.transform.position - before;
            int on = Array.FindIndex(road, p => p == hero.transform.position);
            if (on < 0)
            {
                // Between tiles the hero moves 0.08 per 0.02 s frame, and the spin animation runs
                // at -2 while heading right and at 2 otherwise.
                Assert.Equal(0.08f, moved.magnitude, 3);
                Assert.Equal(moved.x > 0 ? -2 : 2, hero.moveAnim["rotate360"].speed);
            }
            else if (on != last)
            {
                // Each new tile reached has to be the next one in road order, wrapping past the
                // end of the list.
                Assert.Equal((last + 1) % road.Length, on);
                last = on;
            }
        }
        Assert.Equal(1, Find<LoopManager>().loopCount);
        Assert.Equal(start, last);

        Program.Run("space");
        // Leaving Looping has to stop the spin.
        Assert.Equal(0, hero.moveAnim["rotate360"].speed);
    }

    [Fact]
    public void HudShowsTheStateAndTheSpeedTogglesLockEachOther()
    {
        Expedition();
        Program.Run("space");
        Program.Run("wait 1");
        UIManager hud = Find<UIManager>();
        ProgressBar day = Engine.sceneObjects.First(o => o.name == "DayBar").GetComponent<ProgressBar>();
        Assert.Equal("Looping", hud.gameState.text);
        Assert.Equal("0", hud.loopCount.text);
        Assert.Equal(Find<LoopManager>().currentDayProgress, day.current);
        Assert.Equal(day.current / 100f, day.mask.fillAmount, 4);

        // Child 1 of each toggle holds the background image that shows which speed is chosen.
        UnityEngine.UI.Image background1 = hud.toggle1.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>();
        UnityEngine.UI.Image background2 = hud.toggle2.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>();
        Color highlighted = background1.color;
        Assert.False(hud.toggle1.interactable);
        // toggle1 starts on and locked, and OnPointerClick ignores clicks while interactable is
        // false, so it stays on.
        Program.Run("toggle 1");
        Assert.True(hud.toggle1.isOn);

        Program.Run("toggle 2");
        Assert.True(Find<LoopManager>().timewarp);
        Assert.False(hud.toggle1.isOn);
        // Turning toggle2 on turns toggle1 off and swaps which of the two is locked; the highlight
        // colour moves to toggle2's background and toggle1's goes back to white.
        Assert.True(hud.toggle1.interactable && !hud.toggle2.interactable);
        Assert.Equal(new Color(1, 1, 1), background1.color);
        Assert.Equal(highlighted, background2.color);
        Program.Run("toggle 2");
        Assert.True(hud.toggle2.isOn);

        Program.Run("toggle 1");
        Assert.False(Find<LoopManager>().timewarp);
        Assert.True(hud.toggle1.isOn && !hud.toggle2.isOn);
        Assert.True(!hud.toggle1.interactable && hud.toggle2.interactable);
        Assert.Equal(highlighted, background1.color);
    }

    [Fact]
    public void ProgressBarFillsFromMinimumToMaximum()
    {
        Expedition();
        ProgressBar boss = Engine.sceneObjects.First(o => o.name == "BossBar").GetComponent<ProgressBar>();
        boss.minimum = 20;
        boss.maximum = 60;
        boss.current = 30;
        boss.color = Color.red;
        Program.Run("wait 0.02");
        // (30 − 20) / (60 − 20) = 0.25. The frame is needed for the bar to apply the new values to
        // the mask and the fill.
        Assert.Equal(0.25f, boss.mask.fillAmount, 4);
        Assert.Equal(Color.red, boss.fill.color);
    }

    [Fact]
    public void TPutsAnEnemyIntoTheNextSlotOfARoadTile()
    {
        Expedition();
        Program.Run("t");
        // Single also makes sure only one tile got an enemy.
        RoadData tile = Find<TileManager>().roadDatas.Single(d => d.enemyCount > 0);
        Enemy enemy = Assert.Single(tile.enemies);
        Assert.Contains(enemy.gameObject, Engine.sceneObjects);
        Assert.Same(tile.transform, enemy.transform.parent);
        Assert.True(tile.GetComponentInChildren<Animation>().isPlaying);

        // The name and the slot position are only checked after a frame.
        Program.Run("wait 0.02");
        Assert.Equal("Slime", enemy.name);
        Assert.Equal("Slime Sprite", enemy.transform.GetChild(0).name);
        Assert.True(enemy.transform.position == tile.enemyPositions[0].position);
    }

    [Fact]
    public void ATileWithAllSlotsUsedTakesNoMoreEnemies()
    {
        Expedition();
        TileManager tiles = Find<TileManager>();
        RoadData tile = tiles.roadDatas[0];
        // Four spawns into a tile with three slots: the fourth has to add no enemy and no scene
        // object.
        for (int i = 0; i < 4; i++)
        {
            tiles.SpawnEnemy(tile, tiles.testEnemy);
        }
        Assert.Equal(3, tile.enemyCount);
        Assert.Equal(3, tile.enemies.Distinct().Count());
        Assert.Equal(3, Engine.sceneObjects.Count(o => o.GetComponent<Enemy>() != null && o.transform.parent == tile.transform));
    }

    [Fact]
    public void THitsTheHeroLessItsDefenseAndItDiesAtZero()
    {
        Expedition();
        PlayerStats hero = Find<PlayerStats>();
        // A hit of 10 less a defense of 4 gives 6, so health drops from 100 to 94.
        Assert.Contains("Hero takes 6 damage.", Output(() => Program.Run("t")));
        Assert.Equal(94, hero.currentHealth);

        // A hit below the defense does 0 damage; it does not heal.
        Assert.Contains("Hero takes 0 damage.", Output(() => hero.TakeDamage(3)));
        Assert.Equal(94, hero.currentHealth);

        string log = Output(() => Enumerable.Range(0, 17).ToList().ForEach(i => hero.TakeDamage(10)));
        // 17 hits of 6 each take 94 down to −8. Hit 16 leaves −2 and hit 17 leaves −8, so "Hero
        // died" is printed on both hits that end at or below zero.
        Assert.Equal(-8, hero.currentHealth);
        Assert.Equal(2, Count(log, "Hero died"));
    }

    [Fact]
    public void F2LoadsTheExpeditionAfresh()
    {
        Expedition();
        Program.Run("space");
        LoopManager old = Find<LoopManager>();
        // A non-zero count shows that f2 brings a new LoopManager starting at 0, not the same one
        // reset.
        old.loopCount = 3;
        GameObject firstTile = Find<TileManager>().roadTiles[0];

        Program.Run("f2");
        LoopManager loop = Find<LoopManager>();
        Assert.NotSame(old, loop);
        Assert.Equal(LoopManager.GameState.Planning, loop.gameState);
        Assert.Equal(0, loop.loopCount);
        Assert.DoesNotContain(firstTile, Engine.sceneObjects);
        AssertRoad();
    }

    [Fact]
    public void ClickSnapsTheBuildingToItsCellCorner()
    {
        Expedition();
        Transform building = Find<SnapToGrid>().transform;
        Vector3 origin = Find<GenerateRoad>().grid.GetWorldPosition(0, 0);
        building.position = origin + new Vector3(3.6f, 2.2f);
        Program.Run("wait 0.02");
        // A frame alone does not move the building; only a click does.
        Assert.True(building.position == origin + new Vector3(3.6f, 2.2f));

        Program.Run("click");
        // 3.6 and 2.2 cells round down to the cell corner at (3, 2).
        Assert.True(building.position == origin + new Vector3(3, 2));
    }

    [Fact]
    public void GridNamesTheCellOfAWorldPositionAndItsCorner()
    {
        // A grid of 4 by 3 cells of size 2, with its origin at (1, 1). The corner of cell (3, 2)
        // is at 1 + 3·2 and 1 + 2·2, which is (7, 5).
        Grid<bool> grid = new Grid<bool>(4, 3, 2, new Vector3(1, 1));
        Assert.Equal(12, grid.allPositions.Count);
        Assert.Contains(grid.allPositions, p => p == new Vector3(7, 5));
        // (4.5 − 1) / 2 = 1.75 and (6.9 − 1) / 2 = 2.95 round down to cell (1, 2), whose corner is
        // (3, 5).
        grid.GetXY(new Vector3(4.5f, 6.9f), out int x, out int y);
        Assert.Equal((1, 2), (x, y));
        Assert.True(grid.GetWorldPosition(x, y) == new Vector3(3, 5));
        // A point below the origin gives −1 on each axis; it is not clamped into the grid.
        grid.GetXY(new Vector3(0.5f, 0.5f), out x, out y);
        Assert.Equal((-1, -1), (x, y));
    }

    [Fact]
    public void SharedScaleAndColourAreTaken()
    {
        Expedition();
        Assert.True(Find<PlayerPath>().transform.localScale == new Vector3(1, 1, 0.5f));
        SetUIColors colors = Find<SetUIColors>();
        colors.someColor[0].color = Color.red;
        // After one frame every image, including the one changed by hand, has to show the shared
        // colour again.
        Program.Run("wait 0.02");
        Assert.All(colors.someColor, image => Assert.Equal(colors.colorData.Value, image.color));
    }

    [Fact]
    public void HoverScalesAndLiftsTheCardAndLeavePutsItBack()
    {
        Expedition();
        Transform card = Find<UIOnHoverEvent>().transform;
        Vector3 position = card.localPosition;
        Vector3 scale = card.localScale;
        Program.Run("hover");
        // Hovering makes the card 1.5 times its size and raises it 20 local units. Leaving has to
        // bring back the exact earlier scale and position.
        Assert.True(card.localScale == new Vector3(1.5f, 1.5f, 1.5f));
        Assert.True(card.localPosition == position + new Vector3(0, 20));

        Program.Run("leave");
        Assert.True(card.localScale == scale && card.localPosition == position);
    }

    [Fact]
    public void InventoryAddAndRemoveTellTheInventoryUI()
    {
        Expedition();
        Inventory inventory = Find<Inventory>();
        Assert.Same(inventory, Inventory.instance);
        Item item = ScriptableObject.CreateInstance<Item>();

        // Adding and removing an item each print the UI notice.
        Assert.Contains("Updating UI...", Output(() => inventory.Add(item)));
        Assert.Equal(new[] { item }, inventory.items);
        Assert.Contains("Updating UI...", Output(() => inventory.Remove(item)));
        Assert.Empty(inventory.items);
    }

    [Fact]
    public void GameEventRaisesEachEnabledListenerOnce()
    {
        Expedition();
        GameEvent gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        int raised = 0;
        GameObject first = null;
        Engine.Build(() =>
        {
            first = new GameObject("Listener");
            GameObject second = new GameObject("Listener");
            foreach (GameObject listener in new[] { first, second })
            {
                GameEventListener component = listener.AddComponent<GameEventListener>();
                component.gameEvent = gameEvent;
                component.response.AddListener(() => raised++);
            }
        });
        gameEvent.Invoke();
        Assert.Equal(2, raised);

        Object.Destroy(first);
        // The destroyed listener no longer responds, so only one call is added.
        gameEvent.Invoke();
        Assert.Equal(3, raised);

        // A listener that a response brings in while the event is raised.
        GameEventListener second = Find<GameEventListener>();
        // This response makes a copy of the listener during the raise. The count grows by only
        // one, so a listener added while the event is being raised is not called in that same
        // raise.
        second.response.AddListener(() => Object.Instantiate(second.gameObject));
        gameEvent.Invoke();
        Assert.Equal(4, raised);
    }
}
