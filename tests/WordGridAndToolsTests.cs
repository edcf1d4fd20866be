/*
 * Exercises the word-grid prototype and an assortment of tools. The grid data reads a text asset
 * offset by a test point, and cells spawn and redraw as a point moves. The test point wraps and
 * reaches materials. Word lists, text trimming, hashing, query parsing, the RSA helpers, random
 * ranges, main-thread dispatch and small scene components are covered too. Components are made
 * with Build so their wired fields are set before they wake, and frames run wherever an Update has
 * to react.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using FMod;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class WordGridAndToolsTests : GameTest
{
    /// <summary>
    /// The rows differ in length and one is empty, so reads reach both wrapped and padded cells.
    /// </summary>
    private const string Quote = "AXCDEFGHIA\nKLMNOPQRST\n\nUV";

    private static WordGridData GridData(string text)
    {
        var data = new GameObject("Data").AddComponent<WordGridData>();
        Wire(data, "originalText", new TextAsset(text));
        // Init is called directly once the text asset is wired, before any character is read.
        data.Init();
        return data;
    }

    [Fact]
    public void GridSpawnsCellsInOrderAndRedrawsWhenDumbControllerMovesPoint()
    {
        var parent = new GameObject("Cells").transform;
        var point = new GameObject("Point").transform;
        // One template cell is cloned into a 2 × 3 grid. The point controller moves a transform
        // and shares the grid data.
        Build(() =>
        {
            var cell = new GameObject("Cell").AddComponent<WordCell>();
            cell.transform.SetParent(parent);
            Wire(cell, "text", cell.gameObject.AddComponent<Text>());
            var data = new GameObject("Data").AddComponent<WordGridData>();
            Wire(data, "originalText", new TextAsset(Quote));
            var grid = new GameObject("Grid").AddComponent<WordGrid>();
            Wire(grid, "rows", 2);
            Wire(grid, "cols", 3);
            Wire(grid, "gridData", data);
            Wire(grid, "firstWordCell", cell);
            var dumb = new GameObject("Dumb").AddComponent<DumbTestPointController>();
            Wire(dumb, "gridData", data);
            Wire(dumb, "testPointTransform", point);
            return grid;
        });
        Text Cell(int i) => parent.GetChild(i).GetComponent<Text>();
        Assert.Equal(6, parent.childCount);
        for (int i = 0; i < 6; i++)
        {
            var cell = parent.GetChild(i).GetComponent<WordCell>();
            // Cells spawn row by row: child i sits at column i % 3, row i / 3, and all start red.
            Assert.Equal((i % 3, i / 3), (cell.X, cell.Y));
            Assert.Equal(Color.red, Cell(i).color);
        }
        // Before any move the cells show the first three characters of each of the first two rows.
        Assert.Equal("AXCKLM", string.Concat(List(6, i => Cell(i).text)));

        // Moving the point 0.1 along x shifts what is read. After a frame the cells redraw; cell 0
        // stays red while cell 1 turns black.
        point.localPosition = new Vector3(0.1f, 0, 0);
        RunFrames(1);
        Assert.Equal("ACXTML", string.Concat(List(6, i => Cell(i).text)));
        Assert.Equal(Color.red, Cell(0).color);
        Assert.Equal(Color.black, Cell(1).color);
        Assert.Empty(Errors);
    }

    private static List<T> List<T>(int n, System.Func<int, T> f)
    {
        var list = new List<T>();
        for (int i = 0; i < n; i++)
            list.Add(f(i));
        return list;
    }

    [Fact]
    public void GridDataWrapsAroundAndPadsWithSpaces()
    {
        var data = GridData(Quote);
        data.TestPoint = new Vector2(0.1f, 0.1f);
        // With the test point at (0.1, 0.1), reads wrap around the text, and a short or empty row
        // yields a space. The change output is the letter's distance from a space over 91, so 'L'
        // gives 44 / 91.
        Assert.Equal('U', data.GetChar(9, 1, out _));
        Assert.Equal(' ', data.GetChar(0, 0, out _));
        Assert.Equal('L', data.GetChar(2, 2, out float change));
        Assert.Equal(('L' - ' ') / 91f, change);
        data.TestPoint = new Vector2(-0.25f, 0);
        Assert.Equal('X', data.GetChar(3, 0, out _));
        Assert.Equal('A', data.GetChar(8, 0, out _));
    }

    [Fact]
    public void TestPointLoopsPastTheEdges()
    {
        var controller = new GameObject("TP").AddComponent<TestPointController>();
        // Positions wrap by spans of 2 into -1..1: 1.3 - 2 = -0.7 and -1.3 + 2 = 0.7, while
        // exactly 1 stays 1. The normalised form maps -1..1 onto 0..1, so -0.5 gives 0.25.
        controller.Position = new Vector2(1.3f, -1.3f);
        Assert.True(controller.Position == new Vector2(-0.7f, 0.7f));
        controller.Position = new Vector2(1f, -0.5f);
        Assert.Equal(new Vector2(1f, -0.5f), controller.Position);
        Assert.Equal(new Vector2(1f, 0.25f), controller.NormalizedPosition);
    }

    [Fact]
    public void TestPointReachesMaterials()
    {
        var controller = new GameObject("TP").AddComponent<TestPointController>();
        var renderer = new GameObject("R").AddComponent<Renderer>();
        var point = new GameObject("Point").transform;
        var sprite = new GameObject("S").AddComponent<SpriteRenderer>();
        Build(() =>
        {
            var bind = new GameObject("Bind").AddComponent<BindTestPointToMaterial>();
            Wire(bind, "testPointController", controller);
            Wire(bind, "renderer", renderer);
            var pxl = new GameObject("Pxl").AddComponent<DumbPxlTestPointController>();
            Wire(pxl, "testPointTransform", point);
            Wire(pxl, "maxPos", new Vector2(2, 4));
            return Wire(pxl, "homer", sprite);
        });
        controller.Position = new Vector2(0.5f, -0.25f);
        Material own = renderer.material;
        // The point starts beyond maxPos (2, 4) and is clamped to (-2, 4). The sprite's value
        // equals each clamped coordinate's size over maxPos, so (-2, 4) gives (1, 1) and (1, -1)
        // later gives (0.5, 0.25).
        point.localPosition = new Vector3(-3, 5, 0);
        RunFrames(1);
        Assert.Equal(new Vector4(0.5f, -0.25f, 0, 0), own.GetVector("_TestPoint"));
        Assert.Equal(new Vector4(1, 1, 0, 0), sprite.material.GetVector("_TestPoint"));
        Assert.Equal(new Vector3(-2, 4, 0), point.localPosition);
        point.localPosition = new Vector3(1, -1, 0);
        RunFrames(1);
        Assert.Equal(new Vector4(0.5f, 0.25f, 0, 0), sprite.material.GetVector("_TestPoint"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void WordListsGiveWordsByCategoryAndId()
    {
        var manager = Build(() =>
        {
            var words = new GameObject("Words").AddComponent<IndexedWordManager>();
            Wire(words, "adjectiveData", new TextAsset("big\r\n\r\nsmall\n"));
            Wire(words, "nounData", new TextAsset("cat\ndog"));
            return Wire(words, "verbData", new TextAsset("run"));
        });
        // Blank lines are dropped, so adjective 1 is 'small'. An index past the list throws, and a
        // category value with no list throws NotImplementedException.
        Assert.Equal("small", manager.GetWord(WordCategory.Adj, 1));
        Assert.Equal("dog", manager.GetWord(new IndexedWord { category = WordCategory.Noun, id = 1 }));
        Assert.Equal("run", manager.GetWord(WordCategory.Verb, 0));
        Assert.Throws<System.ArgumentOutOfRangeException>(() => manager.GetWord(WordCategory.Verb, 1));
        Assert.Throws<System.NotImplementedException>(() => manager.GetWord((WordCategory)3, 0));
    }

    [Fact]
    public void TextToolsTrimHashAndParseQueries()
    {
        var exp = new GameObject("Exp").AddComponent<GeneralExp>();
        Wire(exp, "input", " \t...Hi,  you 2 \nthere!  ");
        exp.Trim();
        // Trim removes outer whitespace, shrinks runs of spaces to one and drops the digit,
        // turning ' \t...Hi,  you 2 \nthere!  ' into '...Hi, you \nthere!'. The result sits in a
        // private field.
        Assert.Equal("...Hi, you \nthere!", typeof(GeneralExp).GetField("output", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(exp));

        // The hash ignores case, punctuation and spaces, but one missing letter changes it.
        Assert.Equal(Dev_StringHelper.GetAlphabetHash("Hello, World!"), Dev_StringHelper.GetAlphabetHash("hello world"));
        Assert.NotEqual(Dev_StringHelper.GetAlphabetHash("Hello, World!"), Dev_StringHelper.GetAlphabetHash("hello word"));

        var result = new NameValueCollection();
        "?a=1&b=x%20y+z&flag&c=d=e".ParseQueryString(Encoding.UTF8, result);
        // The leading '?' is skipped, and '%20' and '+' both become a space. A part without '=' is
        // stored under the null key, and only the first '=' splits, so c gets 'd=e'. An empty
        // query adds nothing.
        Assert.Equal(new[] { "a", "b", null, "c" }, result.AllKeys);
        Assert.Equal(("1", "x y z", "flag", "d=e"), (result["a"], result["b"], result[null], result["c"]));
        "".ParseQueryString(Encoding.UTF8, result);
        Assert.Equal(4, result.Count);
    }

    [Fact]
    public void RsaStringRoundTripsAndRefusesWrongKey()
    {
        using var rsa = new RSACryptoServiceProvider(1024);
        using var other = new RSACryptoServiceProvider(1024);
        byte[] data = Encoding.UTF8.GetBytes("secret");
        byte[] sealedData = RSAString.RSAEncrypt(data, rsa.ExportParameters(false), true);
        // The public half encrypts and the private half decrypts. Another key's private half
        // yields null, and so do 200 bytes, more than a 1024-bit key can take, instead of an
        // exception.
        Assert.Equal(data, RSAString.RSADecrypt(sealedData, rsa.ExportParameters(true), true));
        Assert.Null(RSAString.RSADecrypt(sealedData, other.ExportParameters(true), true));
        Assert.Null(RSAString.RSAEncrypt(new byte[200], rsa.ExportParameters(false), true));
    }

    [Fact]
    public void RandomValuesDrawInRangeAndPin()
    {
        var f = new RandomFloat(1, 2);
        var i = new RandomInt(0, 3);
        var ints = new HashSet<int>();
        for (int n = 0; n < 50; n++)
        {
            // Each conversion draws a new value: floats lie within 1..2, ints within 0..2 with the
            // upper bound 3 excluded, and 50 draws reach all three ints.
            float value = f;
            Assert.InRange(value, 1, 2);
            ints.Add(i);
        }
        Assert.Equal(new HashSet<int> { 0, 1, 2 }, ints);
        // The pinned draw stays fixed, while converting again still draws a fresh value.
        f.PinAValue();
        i.PinAValue();
        float pinned = f.PinnedValue;
        Assert.InRange(pinned, 1, 2);
        Assert.NotEqual(1f, pinned);
        Assert.InRange(i.PinnedValue, 0, 2);
        Assert.NotEqual(pinned, (float)f);
        Assert.Equal(pinned, f.PinnedValue);
    }

    [Fact]
    public void ThreadHelperRunsCallbacksOnNextLateUpdate()
    {
        var helper = new GameObject("Helper").AddComponent<UnityThreadHelper>();
        var second = new GameObject("Second").AddComponent<UnityThreadHelper>();
        int mainThread = Thread.CurrentThread.ManagedThreadId, ranOn = -1;
        // The callback posted from the worker thread hasn't run when the thread ends. It runs on
        // the test's thread after one frame. The second helper is destroyed, and the first stays
        // the instance.
        var thread = new Thread(() => UnityThreadHelper.Instance.DispatchToUnityThread(() => ranOn = Thread.CurrentThread.ManagedThreadId));
        thread.Start();
        thread.Join();
        Assert.Equal(-1, ranOn);
        RunFrames(1);
        Assert.Equal(mainThread, ranOn);
        Assert.Same(helper, UnityThreadHelper.Instance);
        Assert.True(second == null);
    }

    [Fact]
    public void SceneHelpersDoTheirJobs()
    {
        var characters = List(3, n => new GameObject("C" + n));
        var change = Build(() => Wire(new GameObject("Change").AddComponent<ChangeRandomCharacter>(), "characters", characters));
        var platform = Build(() => Wire(new GameObject("Platform").AddComponent<PlatformObject>(), "iOSVisibility", false));
        var hidden = Build(() => Wire(new GameObject("Hidden").AddComponent<PlatformObject>(), "androidVisibility", false));
        Build(() => Wire(new GameObject("Fps").AddComponent<SetTargetFps>(), "targetFps", 30));
        Assert.False(DevMode.IsInDevMode);
        // Dev mode reports true only once the marker has been built.
        Engine.Build(() => new GameObject("Dev").AddComponent<DevModeMarker>());
        // Exactly one character is active after waking and again after a new random pick. The
        // object hidden only on iOS stays active, and the one hidden on Android is deactivated.
        Assert.Single(characters.FindAll(c => c.activeSelf));
        change.SetRandomCharacter();
        Assert.Single(characters.FindAll(c => c.activeSelf));
        Assert.True(platform.gameObject.activeSelf);
        Assert.False(hidden.gameObject.activeSelf);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(DevMode.IsInDevMode);

        var text = new GameObject("T").AddComponent<Text>();
        var congrat = new GameObject("Congrat").AddComponent<CongratTextController>();
        Wire(congrat, "text", text);
        Wire(congrat, "congratTexts", new List<string> { "Nice", "Great" });
        congrat.ShowRandom();
        Assert.Contains(text.text, new[] { "Nice", "Great" });

        var functions = new GameObject("F").AddComponent<MonoBehaviorFunctions>();
        // The layer is looked up by name: 'UI' gives 5 and an unknown name gives -1.
        functions.SetLayer("UI");
        Assert.Equal(5, functions.gameObject.layer);
        functions.SetLayer("Enemies");
        Assert.Equal(-1, functions.gameObject.layer);
        // The object is gone only after a frame passes.
        functions.DestroyGameObject();
        RunFrames(1);
        Assert.True(functions.gameObject == null);
        Assert.Empty(Errors);
    }

    [Fact]
    public void PlayFieldInitsAndNotchEventFollowsIt()
    {
        int inits = 0;
        // Subscribed before the scene loads, so the single init during loading is counted.
        PlayField.OnInited += () => inits++;
        LoadMainScene();
        var field = Entry.Instance.playField;
        Assert.Equal(1, inits);
        Assert.True(field.Inited);
        int notches = 0;
        var listener = new UnityEvent();
        listener.AddListener(() => notches++);
        Build(() => Wire(new GameObject("Notch").AddComponent<OnNotchEvent>(), "onNotch", listener));
        RunFrames(1);
        // A frame without a notch leaves the listener uncalled.
        Assert.Equal(0, notches);
        Assert.Empty(Errors);
    }
}
