/*
 * Builds three shop rows of selectable parts from the sprites in the Resources folders "Part1",
 * "Part2" and "Part3", and applies a chosen sprite to nested images under the player. Entries at
 * an index of limit or higher are locked: they show the lock sprite and play a rewarded video when
 * clicked. The ads singleton raises Limit when a reward arrives, and the Limit setter rebuilds all
 * three rows. Start reads limit from PlayerPrefs and OnDisable writes it back. Setting Speed
 * starts a decay that Update runs down to zero.
 */
#pragma warning disable 0618
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonMono<GameManager> 
{
	public PlayerHandler player;
	public Transform part1Contain;
	public Transform part2Contain;
	public Transform part3Contain;
	public GameObject itemPre;
	public Sprite sprLock;
	public Text txtCount;

    private double count;
    public double Count
    {
        get { return count; }
        set
        {
            // Every assignment also updates the on-screen text, so txtCount must be assigned
            // before Count is set.
            count = value;
            txtCount.text = count.ToString();
        }
    }
    
    private int limit;
	/// <summary>
	/// Assigning Limit rebuilds every row, so a change in the unlock count shows at once; the new
	/// value is saved only in OnDisable.
	/// </summary>
	public int Limit
    {
        get { return limit; }
        set
        {
            limit = value;
            // The widths are reset because the Init methods add to them rather than assign them.
            part1ContainWidth = 0;
            part2ContainWidth = 0;
            part3ContainWidth = 0;
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // the Init calls below append the new items.
            foreach (Transform cell in part1Contain.transform)
            {
                Destroy(cell.gameObject);
            }

            foreach (Transform cell in part2Contain.transform)
            {
                Destroy(cell.gameObject);
            }

            foreach (Transform cell in part3Contain.transform)
            {
                Destroy(cell.gameObject);
            }
            InitPart1InShop();
            InitPart2InShop();
            InitPart3InShop();
        }
    }

    private float speed;
    
	public float Speed
    {
        get { return speed; }
        // Only this setter starts the countdown; writes to the private field, as in OnShopClick
        // and OnPlayClick, set the value without starting play.
        set
        {
            speed = value;
            StartPlay();
        }
    }

	private float totalTime = 100;
    private float currentTime;
    private bool isPlay;
	/// <summary>
	/// Each entry adds this much to its row's width; for example, 12 sprites give a row 4800 wide.
	/// </summary>
	private int itemWidth = 400;

    private Sprite part1;
    private Sprite part2;
    private Sprite part3;
    private float part1ContainWidth;
    private float part2ContainWidth;
    private float part3ContainWidth;
    private Sprite[] sprPart1;
    private Sprite[] sprPart2;
    private Sprite[] sprPart3;
	
    private const string LIMIT = "LIMIT";
	// Use this for initialization
	void Start () {
        Constance.RequestBanner();

		// Random.Range with integers excludes its upper bound, so only 7, 8 and 9 pass, a 3 in 10
		// chance.
		if(Random.Range(0, 10) > 6)
		    GoogleMobileAdsDemoScript.Instance.RequestInterstitial();
        
        GoogleMobileAdsDemoScript.Instance.RequestRewardBasedVideo();
        
        // GetInt returns 0 for a missing key, so the first run gets 10, and a stored value of 0 or
        // less also falls back to 10.
        limit = PlayerPrefs.GetInt(LIMIT) > 0 ? PlayerPrefs.GetInt(LIMIT) : 10;
        
        InitPart1InShop();
        InitPart2InShop();
        InitPart3InShop();
    }

    /// <summary>
    /// Saves the unlock count for the next Start; a reward that raised Limit is lost if this never
    /// runs.
    /// </summary>
    void OnDisable()
    {
        PlayerPrefs.SetInt(LIMIT, limit);
    }
       
    /// <summary>
    /// The id is the sprite's index in the loaded array, and the lock check compares that same
    /// index with limit. With limit 10, entries 0 to 9 are selectable and entries from 10 on are
    /// locked.
    /// </summary>
    void InitPart1InShop()
    {
        sprPart1 = Resources.LoadAll<Sprite>("Part1");
        for (int i = 0; i < sprPart1.Length; i++)
        {
            GameObject item = Instantiate(itemPre);
            item.GetComponent<ItemHandler>().btn.image.sprite = sprPart1[i];
            item.GetComponent<ItemHandler>().type = ItemType.part1;
            item.GetComponent<ItemHandler>().id = i;
            // SetParent keeps the world transform by default, so scale and local position are
            // reset afterwards to sit correctly inside the container.
            item.transform.SetParent(part1Contain);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            part1ContainWidth += itemWidth;
            item.GetComponent<ItemHandler>().btn.onClick.AddListener(item.GetComponent<ItemHandler>().OnItemClick);

            if (i >= limit)
            {
                item.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
                // The item's own click handler is removed, so a locked entry never passes the lock
                // sprite to the player and only requests a video.
                item.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
                item.GetComponent<ItemHandler>().btn.onClick.AddListener(OnPlayShowVideoClick);
            }
        }
        // The container's width becomes the item count times itemWidth, and its height is kept.
        part1Contain.GetComponent<RectTransform>().sizeDelta = new Vector2(part1ContainWidth, part1Contain.GetComponent<RectTransform>().sizeDelta.y);
    }

    /// <summary>
    /// Works like InitPart1, using the "Part2" folder and ItemType.part2.
    /// </summary>
    void InitPart2InShop()
    {
        sprPart2 = Resources.LoadAll<Sprite>("Part2");
        for (int i = 0; i < sprPart2.Length; i++)
        {
            GameObject item = Instantiate(itemPre);
            item.GetComponent<ItemHandler>().btn.image.sprite = sprPart2[i];
            item.GetComponent<ItemHandler>().type = ItemType.part2;
            item.GetComponent<ItemHandler>().id = i;
            item.transform.SetParent(part2Contain);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            part2ContainWidth += itemWidth;
            item.GetComponent<ItemHandler>().btn.onClick.AddListener(item.GetComponent<ItemHandler>().OnItemClick);

            if (i >= limit)
            {
                item.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
                item.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
                item.GetComponent<ItemHandler>().btn.onClick.AddListener(OnPlayShowVideoClick);
            }
        }
        part2Contain.GetComponent<RectTransform>().sizeDelta = new Vector2(part2ContainWidth, part2Contain.GetComponent<RectTransform>().sizeDelta.y);
    }

    /// <summary>
    /// Works like InitPart1, using the "Part3" folder and ItemType.part3.
    /// </summary>
    void InitPart3InShop()
    {
        sprPart3 = Resources.LoadAll<Sprite>("Part3");
        for (int i = 0; i < sprPart3.Length; i++)
        {
            GameObject item = Instantiate(itemPre);
            item.GetComponent<ItemHandler>().btn.image.sprite = sprPart3[i];
            item.GetComponent<ItemHandler>().type = ItemType.part3;
            item.GetComponent<ItemHandler>().id = i;
            item.transform.SetParent(part3Contain);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            part3ContainWidth += itemWidth;
            item.GetComponent<ItemHandler>().btn.onClick.AddListener(item.GetComponent<ItemHandler>().OnItemClick);

            if (i >= limit)
            {
                item.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
                item.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
                item.GetComponent<ItemHandler>().btn.onClick.AddListener(OnPlayShowVideoClick);
            }
        }
        part3Contain.GetComponent<RectTransform>().sizeDelta = new Vector2(part3ContainWidth, part3Contain.GetComponent<RectTransform>().sizeDelta.y);
    }       

    public GameObject shop;
    public GameObject game;
    public void OnShopClick()
    {
		speed = 0;
        game.SetActive(false);
        shop.SetActive(true);

		// The interstitial shows only if one has finished loading; afterwards, with a 3 in 10
		// chance, a new one is requested.
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
		if(Random.Range(0, 10) > 6)
			GoogleMobileAdsDemoScript.Instance.RequestInterstitial();
    }
    
    public void OnPlayClick()
    {
		speed = 0;
        game.SetActive(true);
        shop.SetActive(false);
    }
    /// <summary>
    /// If a video is ready it is shown, and the reward handler in the ads script raises Limit by 5;
    /// a new load is then requested.
    /// </summary>
    public void OnPlayShowVideoClick()
    {
        GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo();
        GoogleMobileAdsDemoScript.Instance.RequestRewardBasedVideo();
    }

    /// <summary>
    /// The player's hierarchy must nest the images one level per part: part 1 is on the first
    /// child, part 2 on its first child, and part 3 one level deeper.
    /// </summary>
    public void InitPart1(Sprite spr)
    {
        part1 = spr;
        player.transform.GetChild(0).GetComponent<Image>().sprite = part1;   
    }

    public void InitPart2(Sprite spr)
    {
        part2 = spr;
        player.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = part2;
    }
    
    public void InitPart3(Sprite spr)
    {
        part3 = spr;
        player.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = part3;
    }


    void StartPlay()
    {
        currentTime = totalTime;
        isPlay = true;
    }

    private float friction;
    /// <summary>
    /// friction is 1 only on the frame in which the first touch ends. Each frame, speed drops by
    /// deltaTime times 5 plus friction. Starting from 10 at 60 frames per second, it drops by about
    /// 0.083 per frame and reaches zero in about 2 seconds; each touch release takes off an extra
    /// 1. The value is then clamped to 0 and play stops.
    /// </summary>
    void Update()
    {
        if (isPlay)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    friction = 1;
                }
                else
                {
                    friction = 0;
                }
            }
            else
            {
                friction = 0;
            }
            speed -= Time.deltaTime*5+friction;
            if (speed <= 0)
            {
                isPlay = false;
                speed = 0;
            }
        }       
    }
}
