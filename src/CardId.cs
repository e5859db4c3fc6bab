/*
 * Holds one card's suit index, rank index, face material and clickable flag; other components read
 * and set these fields, and hovering over an interactable card shifts it toward the camera.
 */
using UnityEngine;

public class CardId : MonoBehaviour
{
    public int nums;
    public int cols;
    public Material cardMat;
    public GameObject myCard;
    public bool interactable = true;

    public GameLogic GL;
    public GameObject MainCam;
    public GameObject RawImage;

    public CardId(int nums, int cols, GameObject myCard)
    {
        this.nums = nums;
        this.cols = cols;
        this.myCard = myCard;
    }

    private void Awake()
    {
        GL = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        MainCam = GameObject.FindWithTag("MainCamera");
    }

    private void OnMouseEnter()
    {
        // Offsets the card 3 units against the card-to-camera direction; OnMouseExit applies the
        // opposite offset, computed again from the card's current position.
        if (interactable)
            myCard.transform.Translate(-(myCard.transform.position - MainCam.transform.position).normalized * 3);
    }

    private void OnMouseExit()
    {
        if (interactable)
        {
            myCard.transform.Translate((myCard.transform.position - MainCam.transform.position).normalized * 3);
        }
    }
}
