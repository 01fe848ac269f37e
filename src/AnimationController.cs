using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides panels, buttons and cards with their animations. A card keeps the sprite it had
/// first, so it can be turned back after Change.
/// </summary>
public class AnimationController : MonoBehaviour {

    private Sprite firstSprite; //Sprite of the card face down.

    void Awake() {
        Image image = GetComponent<Image>();
        if (image != null) {
            firstSprite = image.sprite;
        }
    }

    public void SetActive(bool b) {
        gameObject.SetActive(b);

        if (b) {
            GetComponent<Animator>().Play("Show");
        }
    }

    public void Ring() {
        GetComponent<Animator>().Play("Ring");
    }

    public void Change(Sprite sprite) {
        GetComponent<Image>().sprite = sprite;
        GetComponent<Animator>().Play("Change");
    }

    public void ChangeReset() {
        GetComponent<Image>().sprite = firstSprite;
    }

}
