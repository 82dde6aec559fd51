/*
 * Builds and drives a dress-up screen: a main grid of category buttons picks a dress type, and a
 * horizontally scrolling sub-grid is rebuilt with that type's sprites as tappable item buttons.
 * Tapping an item applies it to the character, records which types have been tried, and signals
 * completion once enough distinct types are used. Items past index 3 in every category except the
 * background stay locked behind a per-item preference until a rewarded video is shown. Grids slide
 * in and out with tweens that hand one another their follow-up work, and an unlock dialogue and a
 * banner ad are shown and hidden around them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Item buttons are wired back to OnClickSubGridButton with their own index. The current
/// selectedDressType decides both which sprites the sub-grid holds and which type a tap changes.
/// </summary>
public class DressingItemManager : MonoBehaviour {

    private const int LOCK_CHILD_INDEX = 0;
    /// <summary>
    /// Child index of the badge that changeSubGrid turns on for locked item buttons in the prefab.
    /// </summary>
    private const int VIDEO_CHILD_INDEX = 1;

    public RectTransform unlockDialogue;
    public RectTransform unlockDialogueStar;
    public Text unlockDialogueTitle;
    public Text unlockDialogueDescription;

    public DressingCharacter character;
    public GameObject SubGridButtonPrefab;
    public Transform subGridTransform;
    public Transform mainGridTransform;
    public RectTransform handImage;
    DressingCharacter.DressType selectedDressType;

	/// <summary>
	/// Static, so it is reachable without a reference to this component. It is true only while the
	/// sub-grid uses the enlarged shoes, glasses or necklace layout.
	/// </summary>
	public static bool isScalingAllowed;

    private void Start()
	{
        progressTrackerList = new List<DressingCharacter.DressType>();
        scrollDownTrackerList = new List<DressingCharacter.DressType>();

        showpopupsOfMainGrid();
		ShowDefaultGrid();
        // Starts the banner after five seconds rather than at once.
        Invoke("ShowBannerAd", 5);
		isScalingAllowed = false;
	}
    private void ShowBannerAd(){
        // The banner appears only if the remove-ads purchase has not been made. The dialogue close
        // path reuses this same check.
        if(!InventoryController.isRemoveAdsUnLocked()){
            AdController.SharedInstance().ShowAdmobBanner();
        }
    }


    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached per
        // enable cycle.
        AdController.SharedInstance().CacheRewardedVideos();
		AdController.onRewardedVideoAd += HandleonRewardedVideoAd;
    }
    private void OnDisable()
    {
        AdController.onRewardedVideoAd -= HandleonRewardedVideoAd;
        AdController.SharedInstance().HideAdmobBanner();
    }

    /// <summary>
    /// Indices 0 to 3 in each category are always free, so locking begins at index 4.
    /// </summary>
    private int ItemsLockAt = 3;
    int selectedIndexToUnlock;
    /// <summary>
    /// progressTrackerList counts distinct dress types applied toward completion.
    /// scrollDownTrackerList makes the main-grid scroll check run at most once per type.
    /// </summary>
    List<DressingCharacter.DressType> progressTrackerList;
    List<DressingCharacter.DressType> scrollDownTrackerList;

    public void OnClickSubGridButton(int index, RectTransform rt)
    {
        // A tap reaches this path only on a locked item: index 4 or above, not a background, and
        // no stored unlock. The preference key joins the type name and index, for example "HAT5".
        if (index > ItemsLockAt && selectedDressType != DressingCharacter.DressType.BACKGROUND && !isItemTypeUnlocked(selectedDressType, index))
        {
           
            selectedIndexToUnlock = index;
			if (!GameController.SharedInstance().showRewardedVideos())
			{

				Tooltip.getInstance(rt).Configure("No Video Ad is available.", Tooltip.Orientation.TOP_RIGHT).Show(rt.position, 0, true);
			}
			else {
                // The item is marked unlocked once the rewarded-video call reports true. The grid
                // is then rebuilt so the badge disappears and slides back in after 2.5 seconds.
                InventoryController.SetPrefs(selectedDressType.ToString() + selectedIndexToUnlock, true);
				Sprite[] subGridSprites = character.selectSprites(selectedDressType);
				changeSubGrid(subGridSprites, selectedDressType);
				ShowSubGrid().SetDelay(2.5f);
				SoundController.SharedController().PlayApplauseEffect();
			}
			// A locked tap never applies the item to the character, even after unlocking. The
			// player must tap it again.
			return;
        }

        SoundController.SharedController().PlayButtonSound();

        rt.DOShakeScale(0.5f, 0.1f, 10, 90);

        character.ChangeCharacterSprite(selectedDressType, index);


		if (!progressTrackerList.Contains(selectedDressType))
		{
			progressTrackerList.Add(selectedDressType);
			// Completion fires once the number of distinct types applied reaches the enum's name
			// count minus 3. With 10 names, the seventh distinct type triggers it. Because the
			// type is added only when new, it fires only while the list grows.
			int count = Enum.GetNames(typeof(DressingCharacter.DressType)).Length;
			if (progressTrackerList.Count >= count - 3)
			{
				OnDressingCompleted();
			}
		}

        if (!scrollDownTrackerList.Contains(selectedDressType))
        {
            scrollDownTrackerList.Add(selectedDressType);
            // At this point progressTrackerList already holds the current type. After four or more
            // types, none of them hat, necklace, mask or bag, the main grid content scrolls up 250
            // units, presumably to bring those categories into view.
            if(progressTrackerList.Count >= 4 && !progressTrackerList.Contains(DressingCharacter.DressType.HAT) && 
               !progressTrackerList.Contains(DressingCharacter.DressType.NECKLACE) && 
               !progressTrackerList.Contains(DressingCharacter.DressType.MASK) &&
               !progressTrackerList.Contains(DressingCharacter.DressType.BAG)){
                RectTransform t = mainGridTransform.GetComponent<ScrollRect>().content;
                t.DOAnchorPos(Vector2.up*250, 0.5f,false);
            }
        }
    }

    private void OnDressingCompleted()
	{
		GetComponent<DressingScene>().OnDressingCompleted();
	}

    public void OnClickMainGridButton(Transform t)
    {

        SoundController.SharedController().PlayButtonSound();
       
        // Dispatch uses the tapped GameObject's name, so renaming a button in the scene breaks
        // this mapping. On an unknown name the previous selection is kept, an error is logged, and
        // the grid is still rebuilt for that previous type.
        switch (t.name)
        {
            case "ShirtButton":
                selectedDressType = DressingCharacter.DressType.Shirt;
                break;
            case "NecklaceButton":
                selectedDressType = DressingCharacter.DressType.NECKLACE;
                break;
            case "HatButton":
                selectedDressType = DressingCharacter.DressType.HAT;
                break;
            case "HairButton":
                selectedDressType = DressingCharacter.DressType.HAIR;
                break;
            case "BagButton":
                selectedDressType = DressingCharacter.DressType.BAG;
                break;
            case "ShortButton":
                selectedDressType = DressingCharacter.DressType.Short;
                break;
            case "ShoesButton":
                selectedDressType = DressingCharacter.DressType.SHOES;
                break;
            case "MaskButton":
                selectedDressType = DressingCharacter.DressType.MASK;
                break;
            case "GlassesButton":
                selectedDressType = DressingCharacter.DressType.GLASSES;
                break;
            case "BackgroundButton":
                selectedDressType = DressingCharacter.DressType.BACKGROUND;
                break;
            default:
                Debug.LogError("No Dressup Item Found for this Dressing Item");
                break;
                
        }
        Sprite[] selectedSprites = character.selectSprites(selectedDressType);

        // The rebuild waits until the hide tween completes, so the old items are swapped out while
        // the grid is off-screen.
        HideSubGrid().OnComplete(()=>{
			changeSubGrid(selectedSprites, selectedDressType);
        });
        ShowSubGrid().SetDelay(0.35f).OnComplete(()=>{
            subGridTransform.GetComponent<ScrollRect>().velocity = Vector2.right*2500;
        });
		// Kills the endless pulse that showpopupsOfMainGrid started on this button and settles it
		// back to normal scale.
		t.DOKill();
		t.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuad);
    }

    private void changeSubGrid(Sprite[] subGridSprites, DressingCharacter.DressType selectedDressType)
    {
        Transform content = subGridTransform.GetComponent<ScrollRect>().content;
        // Destroy is deferred to the end of the frame. The old children therefore still count in
        // content.childCount during the later layout loops of this same call.
        for (int i = 0; i < content.childCount; i++)
        {
			Destroy(content.GetChild(i).gameObject);
        }

        int index = 0;
        foreach (Sprite sprite in subGridSprites)
        {
            GameObject button = Instantiate(SubGridButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            button.transform.SetParent(content);
            button.transform.localScale = Vector3.one;
            button.GetComponent<Image>().sprite = sprite;
            button.GetComponent<Image>().SetNativeSize();

            Outline outline = button.gameObject.AddComponent<Outline>();
            outline.effectDistance = new Vector2(1, -1);

            Vector3 pos = button.transform.position;
            pos.z = 0;
            button.transform.position = pos;

            // Same lock rule as OnClickSubGridButton, so locked items show the video badge.
            if (index > ItemsLockAt && selectedDressType != DressingCharacter.DressType.BACKGROUND && !isItemTypeUnlocked(selectedDressType, index))
            {
                button.transform.GetChild(VIDEO_CHILD_INDEX).gameObject.SetActive(true);
            }
            // Copied per iteration because index lives outside the loop. Each listener then
            // captures its own value instead of the final count.
            int buttonIndex = index;
            button.GetComponent<Button>().onClick.AddListener(()=>OnClickSubGridButton(buttonIndex, button.GetComponent<RectTransform>()));
            index++;
        }

        // Resets the scroll so a freshly built grid always starts at its first item.
        content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        if(selectedDressType == DressingCharacter.DressType.SHOES ||
           selectedDressType == DressingCharacter.DressType.GLASSES ||
           selectedDressType == DressingCharacter.DressType.NECKLACE)
        {
            isScalingAllowed = true;
            for (int i = 0; i < content.childCount ; i++)
            {
                content.GetChild(i).GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
                content.GetComponent<HorizontalLayoutGroup>().spacing = 70;
                content.GetChild(i).GetComponent<RectTransform>().FindChild("Video").GetComponent<RectTransform>().localScale = new Vector2(0.5f,0.5f);

                content.GetChild(i).GetComponent<RectTransform>().FindChild("Video").GetComponent<RectTransform>().localPosition = new Vector2(0, -25);

                if (selectedDressType == DressingCharacter.DressType.NECKLACE)
                    content.GetChild(i).GetComponent<Image>().preserveAspect = false;
            }
        }
        else {
            isScalingAllowed = false;
            for (int i = 0; i < content.childCount; i++)
            {
                content.GetChild(i).GetComponent<RectTransform>().localScale = Vector2.one;
                content.GetComponent<HorizontalLayoutGroup>().spacing = 15;
            }
        }
        Vector2 sizeDelta = content.GetComponent<RectTransform>().sizeDelta;
        // The width counts 130 per item, 25 per gap and 100 of padding. For 8 items that is 1040 +
        // 175 + 100 = 1315.
        sizeDelta.x = index * 130 + (index - 1) * 25 + 100;
        // The content and its parent viewport get the same height: 140 for item categories and 100
        // for backgrounds.
        if (selectedDressType != DressingCharacter.DressType.BACKGROUND)
        {
            sizeDelta.y = 140;
            Vector2 delta = content.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().sizeDelta;
            delta.y = 140;
            content.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().sizeDelta = delta;
        }
        else {
            sizeDelta.y = 100;
            Vector2 delta = content.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().sizeDelta;
            delta.y = 100;
            content.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().sizeDelta = delta;
        }
        content.GetComponent<RectTransform>().sizeDelta = sizeDelta;
       
    }

    private void ShowDefaultGrid()
    {
        selectedDressType = DressingCharacter.DressType.Shirt;
        Sprite[] sprites = character.selectSprites(selectedDressType);

        changeSubGrid(sprites, selectedDressType);

        // After a 2.5 second delay the shirt grid slides in and is flung right. The tap hint is
        // scheduled 2 seconds later.
        ShowSubGrid().SetDelay(2.5f).OnComplete(() =>
        {
            subGridTransform.GetComponent<ScrollRect>().velocity = Vector2.right*4000;
            Invoke("ShowHandImage", 2);
        });
    }

    void ShowHandImage()
    {
        // A stored flag limits the hand hint to its first run. The flag is written before the hint
        // plays.
        int isShown = PlayerPrefs.GetInt("isHandShownPrefs", 0);
        if (isShown == 0)
        {
            PlayerPrefs.SetInt("isHandShownPrefs", 1);
            RectTransform content = subGridTransform.GetComponent<ScrollRect>().content;
            if (content != null && content.GetChild(0) != null)
            {
                handImage.gameObject.SetActive(true);
                handImage.position = content.GetChild(0).position;
                // Eight yoyo loops of 0.5 seconds give four grow-and-shrink pulses, about 4
                // seconds. The hand is then destroyed, so this runs at most once per scene.
                handImage.DOScale(1.2f, 0.5f).SetEase(Ease.InOutSine).SetLoops(8, LoopType.Yoyo).OnComplete(delegate ()
                {
                    Destroy(handImage.gameObject);
                });
            }
        }
    }

    private void showpopupsOfMainGrid()
    {
        Transform t = mainGridTransform.GetComponent<ScrollRect>().content;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform item = t.GetChild(i);
            // The pulse loops forever until OnClickMainGridButton kills it on the tapped button.
            item.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetId(item.name);
        }
    }

    public Tweener HideMainGrid()
    {
        RectTransform rectTransform = mainGridTransform.GetComponent<RectTransform>();
		// Pushes the main grid sideways by twice its own width, which is far enough to clear its
		// visible area.
		return rectTransform.DOAnchorPos(new Vector2(rectTransform.sizeDelta.x * 2f, 0), 0.5f, false).SetEase(Ease.OutQuad);
    }
    public Tweener ShowMainGrid()
    {
        return mainGridTransform.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.5f, false).SetEase(Ease.OutQuad).OnComplete(() =>
		  {
			  mainGridTransform.GetComponent<ScrollRect>().velocity = Vector2.down * 1500;
		  });
    }

    public Tweener HideSubGrid()
    {
        RectTransform rectTransform = subGridTransform.GetComponent<RectTransform>();
        // Lifts the sub-grid by its height plus 15. ShowSubGrid returns it to the zero anchor.
        return rectTransform.DOAnchorPos(new Vector2(0, rectTransform.sizeDelta.y + 15), 0.5f, false).SetEase(Ease.OutQuad);
    }
    private Tweener ShowSubGrid()
    {
		return subGridTransform.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.5f, false).SetEase(Ease.InQuad);
    }

    public void showUnlockDialogue(DressingCharacter.DressType type){

        AdController.SharedInstance().HideAdmobBanner();
        SoundController.SharedController().PlayFX(SoundController.SharedController().AppearDialogueSound);

        // Kills any running scale tween so a reopen restarts cleanly from zero scale. The star's
        // endless pulse runs until HideDialogue kills it.
        unlockDialogue.DOKill();
        unlockDialogue.localScale = Vector3.zero;
        unlockDialogue.DOScale(1, 0.5f).SetEase(Ease.OutBack);

        unlockDialogueStar.localScale = Vector3.one;
        unlockDialogueStar.DOScale(1.1f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

        string itemTypeName = string.Empty;
        // Maps the dress type to a plural label for the dialogue text. BACKGROUND, or any other
        // unlisted type, leaves the title empty.
        switch (type)
        {
            case DressingCharacter.DressType.Short:
                itemTypeName = "Gifts";
                break;
            case DressingCharacter.DressType.HAT:
                itemTypeName = "Hats";
                break;
            case DressingCharacter.DressType.BAG:
                itemTypeName = "Bags";
                break;
            case DressingCharacter.DressType.NECKLACE:
                itemTypeName = "Necklaces";
                break;
            case DressingCharacter.DressType.Shirt:
                itemTypeName = "Dresses";
                break;
            case DressingCharacter.DressType.HAIR:
                itemTypeName = "Hairs";
                break;
            case DressingCharacter.DressType.SHOES:
                itemTypeName = "Shoes";
                break;
            case DressingCharacter.DressType.GLASSES:
                itemTypeName = "Glasses";
                break;
            case DressingCharacter.DressType.MASK:
                itemTypeName = "Masks";
                break;
           
            default:
                break;
        }
        unlockDialogueTitle.text = itemTypeName;
        unlockDialogueDescription.text = "Unlock All " + itemTypeName + "?";

    }

    public void UnlockIt(RectTransform rt)
    {
        rt.DOShakeScale(0.5f, 0.1f, 10, 90);
    }

    public void UnlockEverything(RectTransform rt)
    {
        rt.DOShakeScale(0.5f, 0.1f, 10, 90);
        InventoryController.PurchaseEverything();

        // Passing null skips the button shake and closes the dialogue directly.
        HideDialogue(null);
    }

    public void HideDialogue(RectTransform rt)
    {
        SoundController.SharedController().PlayFX(SoundController.SharedController().DisappearDialogueSound);

        unlockDialogueStar.DOKill();
        // With a button, the dialogue shrinks only after the shake completes. Either path re-shows
        // the banner once the dialogue is gone.
        if (rt != null)
        {
            rt.DOShakeScale(0.5f, 0.1f, 10, 90).OnComplete(() =>
            {
                unlockDialogue.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(()=>{
                    ShowBannerAd();
                });
            });
        }
        else {
            unlockDialogue.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                ShowBannerAd();
            });
        }
    }
    /// <summary>
    /// Looks up the per-item unlock flag stored under the type name joined with the index.
    /// </summary>
    static bool isItemTypeUnlocked(DressingCharacter.DressType type, int index)
    {
            return InventoryController.GetPrefs(type.ToString() + index);
    }
    void HandleonRewardedVideoAd (AdStatus status, string mesg) {
		
    }

}
