/*
 * Dresses the character with one Image per clothing slot. selectSprites loads a category's sprites
 * from Resources, sorts them and caches them in selectedSprites. ChangeCharacterSprite then puts
 * the sprite at the given index into the matching slot. Because it reads that cache, selectSprites
 * must first be called for the same category. Start gives the shirt slot the shirt named after the
 * character picked in the selection scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AppIntegration;

public class DressingCharacter : MonoBehaviour {

	public Image hairImage;
	public Image shortImage;
	public Image shirtImage;
	public Image glassesImage;
	public Image maskImage;
	public Image shoesImage;
	public Image hatImage;
	public Image necklaceImage;
	public Image bagImage;
	public Image backgroundImage;
    private bool dragTutorialShown;


	public enum DressType{
		Short,
		Shirt,
		HAIR,
		GLASSES,
		MASK,
		SHOES,
		HAT,
		NECKLACE,
		BAG,
		BACKGROUND,

	}

	private void Start(){
		string currentCharacterSprite = GameController.SharedInstance ().selectedCharacter;
		shirtImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("DressingScene/Shirts/" + currentCharacterSprite);
	}
	
	public void ChangeCharacterSprite(DressType type, int index){
		Image image = null;
		switch (type) {
		case DressType.Short:
			image = shortImage;
			break;
        
		case DressType.HAT:
			image = hatImage;
			break;
        
		case DressType.HAIR:
			image = hairImage;
			break;
        
		case DressType.BAG:
			image = bagImage;
			break;
        
		case DressType.NECKLACE:
			image = necklaceImage;
			break;
        
		case DressType.Shirt:
			image = shirtImage;
			break;
        
		case DressType.SHOES:
			image = shoesImage;
			break;
        
		case DressType.GLASSES:
			image = glassesImage;
			break;
        
		case DressType.MASK:
			image = maskImage;
			break;
        
		case DressType.BACKGROUND:
			image = backgroundImage;
			break;
        
		default:
			break;
		}
		
		// The background is neither shaken nor resized to its native size, so it keeps its layout
		// size.
		if (type != DressType.BACKGROUND) {
			image.transform.DOShakeScale (0.5f);
		}
		image.gameObject.SetActive (true);
		image.sprite = selectedSprites [index];
		if (type != DressType.BACKGROUND) {
			image.SetNativeSize();
		}
        // The drag hint shows every time for hat, mask, short and glasses, and for a bag only
        // until the hint has been shown once.
        if (type == DressType.HAT || type == DressType.MASK || type == DressType.Short || type == DressType.GLASSES ||
            (type == DressType.BAG && !dragTutorialShown))
        {
            dragTutorialShown = true;
            Tooltip.getInstance(transform.parent)
                          .Configure("Drag this object anywhere", Tooltip.Orientation.TOP_LEFT)
                          .Show(image.transform.position, 0.1f);
        }
		SoundController.SharedController ().PlayFeedBackFX (1);
	}
	 
	private Sprite[] selectedSprites;
	public Sprite[] selectSprites(DressType itemType){
		string folderName = getFolderName (itemType);
		Sprite[] sprites = Resources.LoadAll <Sprite>(folderName + "/");
		// Sorts by numeric name so "10" follows "2" rather than "1"; each sprite name in the
		// folder must parse as an int.
		System.Array.Sort (sprites, delegate(Sprite sp1, Sprite sp2) {
			return  int.Parse(sp1.name).CompareTo(int.Parse(sp2.name));
		});
		selectedSprites = sprites;
		return sprites;
	}

	/// <summary>
	/// Maps a category to its Resources folder, e.g. BAG gives "DressingScene/Bags".
	/// </summary>
	private string getFolderName(DressType itemType){
		string folderName = "DressingScene/";
		switch (itemType) {
		case DressType.Shirt:
			folderName += "Shirts";
			
			break;
		case DressType.BAG:
			folderName += "Bags";
			break;
		case DressType.HAIR:
			folderName += "Hairs";
			break;
		case DressType.Short:
			folderName += "Shorts";
			break;
		case DressType.HAT:
			folderName += "Hats";
			break;
		case DressType.NECKLACE:
			folderName += "Necklaces";
			break;
		case DressType.GLASSES:
			folderName += "Glasses";
			break;
		case DressType.MASK:
			folderName += "Masks";
			break;
		case DressType.SHOES:
			folderName += "Shoes";
			break;
		case DressType.BACKGROUND:
			folderName += "Backgrounds";
			break;
		}
		return folderName;
	}

}
