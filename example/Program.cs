// Plays Unity's part for the scripts in src/: builds the scene that a scene file would hold, runs
// the player loop at 1/60 s a frame and takes the user's commands on standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Every simulated frame uses this as Time.deltaTime; wait S runs S * 60 of them.
const float frame = 1 / 60f;

// Made first, so its Start and Update run ahead of every other component's in each frame.
new GameObject("ads").AddComponent<GoogleMobileAdsDemoScript>();
GameManager manager = new GameObject("manager").AddComponent<GameManager>();

GameObject game = new GameObject("game");
PlayerHandler player = Make("player", game).AddComponent<PlayerHandler>();
Image[] parts = new Image[3];
GameObject holder = player.gameObject;
// Each part becomes the child of the one before: player, then part1, part2 and part3 nested inside
// one another.
for (int i = 0; i < 3; i++)
{
    parts[i] = Make("part" + (i + 1), holder).AddComponent<Image>();
    holder = parts[i].gameObject;
}
Text count = Make("count", game).AddComponent<Text>();
count.text = "0";
Button shopButton = Make("shopButton", game).AddComponent<Button>();
shopButton.onClick.AddListener(manager.OnShopClick);

GameObject shop = new GameObject("shop");
Transform[] lists = new Transform[3];
for (int i = 0; i < 3; i++)
{
    // Show reads each child's Image sprite name here, so each child put into these lists needs an
    // Image with a sprite.
    lists[i] = Make("part" + (i + 1) + "Contain", shop).transform;
}
Button playButton = Make("playButton", shop).AddComponent<Button>();
playButton.onClick.AddListener(manager.OnPlayClick);
shop.SetActive(false);

GameObject item = new GameObject("item");
Button itemButton = item.AddComponent<Button>();
itemButton.image = item.AddComponent<Image>();
// ItemHandler.btn points at a Button on the same object, so Object.Instantiate makes each copy's
// btn point at that copy's own Button.
item.AddComponent<ItemHandler>().btn = itemButton;

manager.player = player;
manager.part1Contain = lists[0];
manager.part2Contain = lists[1];
manager.part3Contain = lists[2];
manager.itemPre = item;
// "Lock" has no folder part, so this searches Resources itself; no such file gives null.
manager.sprLock = Resources.Load<Sprite>("Lock");
manager.txtCount = count;
manager.shop = shop;
manager.game = game;

// One frame before the first print, so every component has run Start and one Update.
PlayerLoop.Frame(frame);
Show();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // Extra spaces are dropped; an empty line gives no words and ends at the help text.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    Button button = Find(words);
    if (button != null)
    {
        button.onClick.Invoke();
    }
    else if (words is ["swipe", _] && float.TryParse(words[1], out float distance))
    {
        // PlayerHandler uses the length of deltaPosition, so swipe -40 spins as fast as swipe 40.
        PlayerLoop.Frame(frame, new Touch { phase = TouchPhase.Began });
        PlayerLoop.Frame(frame, new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(distance, 0) });
        PlayerLoop.Frame(frame, new Touch { phase = TouchPhase.Ended });
    }
    else if (words is ["wait", _] && float.TryParse(words[1], out float seconds))
    {
        // Compares against a float, so a part frame counts whole: wait 0.01 gives 0.6 and one
        // frame.
        for (int i = 0; i < seconds * 60; i++)
        {
            PlayerLoop.Frame(frame);
        }
    }
    else
    {
        Console.WriteLine("Commands: shop | play | item L N | swipe D | wait S | quit");
        // Skips the frame and print, so a rejected command doesn't advance time.
        continue;
    }
    // Objects destroyed during a click are only removed at the end of a frame, so this frame runs
    // before Show.
    PlayerLoop.Frame(frame);
    Show();
}
PlayerLoop.Quit();

GameObject Make(string name, GameObject parent)
{
    var made = new GameObject(name);
    made.transform.SetParent(parent.transform);
    return made;
}

// Only the buttons of the panel that is up can be clicked.
Button Find(string[] words)
{
    if (words is ["shop"] && game.activeSelf)
    {
        return shopButton;
    }
    if (words is ["play"] && shop.activeSelf)
    {
        return playButton;
    }
    // A list outside 1 to 3, or an n beyond the list's children, returns null and so the help
    // text; item 2 5 picks the fifth child of lists[1].
    if (words is ["item", _, _] && shop.activeSelf && int.TryParse(words[1], out int list) && list is >= 1 and <= 3 && int.TryParse(words[2], out int n) && n >= 1)
    {
        return lists[list - 1].Cast<Transform>().ElementAtOrDefault(n - 1)?.GetComponent<Button>();
    }
    return null;
}

void Show()
{
    if (game.activeSelf)
    {
        // An Image without a sprite shows as -, and the angle is cut to whole degrees.
        Console.WriteLine("[game] parts: " + string.Join(" ", parts.Select(p => p.sprite ? p.sprite.name : "-"))
            + " | angle: " + (int)player.transform.localEulerAngles.z + " | count: " + count.text);
        return;
    }
    for (int i = 0; i < 3; i++)
    {
        Console.WriteLine("[shop] list " + (i + 1) + ", width " + lists[i].GetComponent<RectTransform>().sizeDelta.x + ": "
            + string.Join(" ", lists[i].Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name)));
    }
}
