/*
 * Shop entry button that holds its row type and index; a click sends the button's current sprite
 * to the matching GameManager part setter and then switches to the game view.
 */
#pragma warning disable 0618
using UnityEngine;
using UnityEngine.UI;

public class ItemHandler :MonoBehaviour 
{
    public int id;
    public ItemType type;
    public Button btn;
    GameManager manager;

	// Use this for initialization
	void Start () {
        // The manager is cached in Start, so OnItemClick needs Start to have run first.
        if (!manager) { manager = GameManager.Instance; }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnItemClick()
    {
        switch (type)
        {
            case ItemType.part1:
                manager.InitPart1(btn.image.sprite);
                break;
            case ItemType.part2:
                manager.InitPart2(btn.image.sprite);
                break;
            case ItemType.part3:
                manager.InitPart3(btn.image.sprite);
                break;
            default:
                break;
        }
        // Whatever the type, the view switches back to the game.
        manager.OnPlayClick();
    }
}
