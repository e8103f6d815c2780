/*
 * Builds a horizontal wall of prize racks and lets the player page between them and inspect
 * unlocked items. Start places the racks side by side, stocks one collection per shelf, and sets
 * up the count text, pager and arrow buttons. Panning moves this object directly, while flicks and
 * arrows run CameraMoveTo. Update snaps to the nearest rack whenever neither is active. Selecting
 * flies an item to observeTransform; Deselect or the back event flies it home, with selected and
 * routine gating further input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;

public class PrizeWallManager : MonoBehaviour, IPanControl
{
    public GameObject rackPrefab;
    public WallListData prizeData;
    public List<GameObject> racks;
    /// <summary>
    /// Offset between neighbouring racks; its x component also converts between this object's x
    /// position and a rack index.
    /// </summary>
    public Vector3 spacing = new Vector3(12.0f, 0.0f, 0.0f);
    public Vector3 origin;

    private Vector3 startPosition = new Vector3(0,0,0);
    public int rackCount;
    public int currentIndex;
    public float rotationPerItem = 30.0f;
    public float startRotation = 90.0f;
    public float zDistance = 38.0f;
    public GameObject cameraObj;
    public Transform observeTransform;
    public GraphicFader fader;

    private float target;
    private bool isDragging;
    private bool isMoving;

    private Coroutine cameraMovement;

    public Text text;

    public GameObject galleryUI;
    public Text selectedText;
    public GameObject selectedUI;
    public PanControl control;
    public Pager pager;
    public GameObject leftUI;
    public GameObject rightUI;

    public WallItem selected;
    public WallItem lastSelected;

    public Coroutine routine;

    public AudioSource audioSource;


    // Use this for initialization
    void Start()
    {
        racks = new List<GameObject>();

        int collectionCount = prizeData.collections.Count;
        control.iDelegate = this;

        rackCount = 0;

        int currentCollection = 0;
        float pagerRoundOff = 0;
        int partialFill = 0;

        startPosition = new Vector3(0,0,zDistance);

        // Each rack takes as many collections as it has shelves, until all collections are placed.
        // For example, 7 collections on 3-shelf racks give 3 racks, and the last one has a single
        // stocked shelf.
        while (collectionCount > 0)
        {
            GameObject obj = Instantiate(rackPrefab);
            Rack rack = obj.GetComponent<Rack>();
            rack.transform.position = startPosition;

            rackCount++;
            startPosition += spacing;

            foreach (Shelf shelf in rack.shelves)
            {
                if (currentCollection >= prizeData.collections.Count) break;

                shelf.StockCollection(prizeData.collections[currentCollection++]);
                collectionCount--;
            }
            racks.Add(obj);
        }

        int collected = CountCollected();
        int total = CountTotal();
        UpdateText(collected, total);

        pager.SetMax(racks.Count);
        UpdatePagerCount();

        leftUI.GetComponent<Button>().interactable = false;
        rightUI.GetComponent<Button>().interactable = true;
    }
    void UpdateText(int collected, int total)
    {
        // The localized text is used as a format string, with collected and total as its two
        // arguments; a null result leaves the text unchanged.
        string format = Grid.languageController.GetText("prizewall_collected");

        if (format != null)
        {
            text.text = string.Format(format, collected, total);
        }
    }

    int CountCollected()
    {
        int collected = 0;
        foreach (GameObject currentRack in racks) {
            Shelf[] shelves = currentRack.GetComponent<Rack>().shelves;
            foreach (Shelf s in shelves){
                collected += s.TotalCollected();
            }
        }
        
        return collected;
    }
    int CountTotal()
    {
        int total = 0;
        foreach (GameObject currentRack in racks) {
            Shelf[] shelves = currentRack.GetComponent<Rack>().shelves;
            foreach (Shelf s in shelves){
                total += s.TotalItems();
            }
        }
        
        return total;
    }

    void UpdatePagerCount()
    {
        pager.Select(currentIndex);
    }

    void Update()
    {
        if (!isDragging && !isMoving)
        {

            // Snaps to the nearest rack while idle. For example, x 17 with spacing 12 rounds 1.42
            // to index 1, giving target 12. SmoothStep with t 0.3 covers 21.6% of the remaining
            // gap each frame, so 17 moves to about 15.92 and eases toward the target.
            int rounded = Mathf.RoundToInt((transform.position.x) / (spacing.x));
            rounded = Mathf.Clamp(rounded, 0, racks.Count - 1);

            target = rounded * spacing.x;
            currentIndex = rounded;
            UpdatePagerCount();

            Vector3 newPos = transform.position;
            newPos.x = Mathf.SmoothStep(newPos.x, target, 0.3f);
            transform.position = newPos;
            UpdateLeftRightUI(currentIndex);
        }
    }

    void IPanControl.DidMove(Vector3 direction)
    {
        // Panning happens only when nothing is selected and no move is running. The wall moves
        // opposite to the drag's x and ignores y, and isDragging stops Update from pulling it back
        // while the finger is down.
        if (selected == null && !isMoving)
        {
            if (cameraMovement != null)
            {
                StopCoroutine(cameraMovement);
                cameraMovement = null;

                isMoving = false;
            }
            direction.y = 0;
            Vector3 v = new Vector3(-direction.x, 0, 0);
            transform.position += v;
            isDragging = true;
        }
    }
    void IPanControl.DidFlick(Vector3 direction)
    {
        if (selected == null && !isMoving)
        {
            // Both arrows are disabled first, and NextRack or PreviousRack then sets them for the
            // target rack. A flick with a negative x goes to the next rack.
            leftUI.GetComponent<Button>().interactable = false;
            rightUI.GetComponent<Button>().interactable = false;
            if (direction.x < 0)
            {
                NextRack();
            }
            else
            {
                PreviousRack();
            }
        }
    }

    void IPanControl.DidStopGesture()
    {
        if (selected == null)
        {
            // Clearing isDragging lets Update snap the wall to the nearest rack after the gesture
            // ends.
            isDragging = false;
        }
    }

    void IPanControl.DidPress(Vector3 position)
    {
        if (selected == null && !isMoving)
        {
            Ray cast = Camera.main.ScreenPointToRay(position);
            RaycastHit hit;

            if (Physics.Raycast(cast, out hit, 100, LayerMask.GetMask("Prize")))
            {
                WallItem wallitem = hit.collider.GetComponent<WallItem>();
                if (wallitem != null)
                {
                    Select(wallitem);
                }
            }
        }
    }
    
    IEnumerator CameraMoveTo(int index)
    {
        leftUI.GetComponent<Button>().interactable = false;
        rightUI.GetComponent<Button>().interactable = false;
        isMoving = true;
        // The target is spacing times the index, which matches the index * spacing.x that Update
        // snaps to. currentIndex and the pager change at once, not on arrival.
        Vector3 targetPoint = spacing * index;

        float smoothTime = 0.3F;
        Vector3 velocity = Vector3.zero;

        currentIndex = index;
        UpdatePagerCount();
        // SmoothDamp eases toward the target over about 0.3 seconds. The loop ends within 0.1
        // units, and clearing isMoving then hands the final settle to Update.
        while (Vector3.Distance(transform.position, targetPoint) > 0.1f)
        {
            transform.position = Vector3.SmoothDamp(transform.position, targetPoint, ref velocity, smoothTime);
            yield return null;
        }

        isMoving = false;
        cameraMovement = null;
    }

    //it just moves the wall member
    public void NextRack()
    {
        UpdateLeftRightUI(currentIndex + 1);
        // The index is clamped to the rack range. No move starts if one is already running or if
        // the clamp leaves the index unchanged, for example at the last of 3 racks.
        int movePoint = Mathf.Clamp(currentIndex + 1, 0, rackCount - 1);
        if (cameraMovement == null && currentIndex != movePoint)
        {
            cameraMovement = StartCoroutine(CameraMoveTo(movePoint));
        }
    }
    public void PreviousRack()
    {
        UpdateLeftRightUI(currentIndex - 1);
        int movePoint = Mathf.Clamp(currentIndex - 1, 0, rackCount - 1);
        if(cameraMovement == null && currentIndex != movePoint)
        {
            cameraMovement = StartCoroutine(CameraMoveTo(movePoint));
        }
    }

    private void UpdateLeftRightUI(int curRack)
    {
        if (curRack == 0)
        {
            leftUI.GetComponent<Button>().interactable = false;
            rightUI.GetComponent<Button>().interactable = true;
        }
        else if (curRack == rackCount - 1)
        {
            leftUI.GetComponent<Button>().interactable = true;
            rightUI.GetComponent<Button>().interactable = false;
        }
        else
        {
            leftUI.GetComponent<Button>().interactable = true;
            rightUI.GetComponent<Button>().interactable = true;
        }
    }

    public void Select(WallItem obj)
    {
        // Locked items cannot be selected, and no second item can be selected while one is shown.
        if (!obj.unlocked)
            return;

        if (selected == null)
        {
            selected = obj;
            galleryUI.SetActive(false);
            selectedUI.SetActive(true);
            selectedText.text = obj.description;

            if (routine != null)
            {
                StopCoroutine(routine);
            }

            // The previous item's return trip may have been stopped just above, so it is put
            // straight back at its start pose before the new item flies out.
            if (lastSelected != null)
            {
                lastSelected.transform.position = lastSelected.startPosition;
                lastSelected.transform.rotation = lastSelected.startRotation;
            }
            // The item keeps its current rotation and only moves to observeTransform.
            routine = StartCoroutine(MoveTowardsPoint(obj.gameObject, observeTransform.position, obj.transform.rotation, true));

            Grid.soundManager.PlaySingle(audioSource, "common_gallery_touch", 1f, false);
        }
    }

    public void Deselect()
    {
        if (selected)
        {
            galleryUI.SetActive(true);
            selectedUI.SetActive(false);

            // Freezing z movement and x and y rotation again undoes what the show trip released,
            // before the item goes back to its rack.
            selected.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
            selected.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
            selected.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationY;

            if (selected.GetComponent<ObjectRotator>())
            {
                Destroy(selected.GetComponent<ObjectRotator>());
            }
            if (routine != null)
            {
                StopCoroutine(routine);
            }
            routine = StartCoroutine(MoveTowardsPoint(selected.gameObject, selected.startPosition, selected.startRotation, false));

            // lastSelected lets the next Select snap this item home if its return trip is cut
            // short.
            lastSelected = selected;
            selected = null;
        }
    }
    
    public IEnumerator MoveTowardsPoint(GameObject obj, Vector3 targetPoint, Quaternion targetRotation, bool toShow)
    {
        // The item moves at 25 units per second and turns at 450 degrees per second. progress
        // counts seconds, capped at 1, and drives the fader from 1 to 0 when showing and from 0 to
        // 1 when returning. A 10 unit trip stops 0.4 short after about 0.38 seconds, so the fade
        // ends partway.
        float speed = 25f;
        float rotationSpeed = 450.0f;
        float progress = 0.0f;

        // On the way back the item is made kinematic with its constraints frozen, so physics
        // cannot push it off its path.
        if(toShow == false){
            obj.GetComponent<Rigidbody>().isKinematic = true;

            obj.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
            obj.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
            obj.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationY;
        }

        while (Vector3.Distance(obj.transform.position, targetPoint) > 0.4f)
        {
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, targetPoint, Time.deltaTime * speed);
            obj.transform.rotation = Quaternion.RotateTowards(obj.transform.rotation, targetRotation, Time.deltaTime*rotationSpeed);
            progress = Mathf.Clamp(progress + Time.deltaTime, 0.0f, 1.0f);
            if (toShow)
            {
                fader.SetValue(1-progress);
            }
            else
            {
                fader.SetValue(progress);
            }
            yield return null;
        }
        // Position snaps to the target once it is within 0.4 units; rotation stays wherever
        // RotateTowards reached.
        obj.transform.position = targetPoint;
        if (toShow)
        {
            // On arrival for showing, physics is turned back on with z movement and x and y
            // rotation unfrozen, and an ObjectRotator is added if none is present.
            obj.GetComponent<Rigidbody>().isKinematic = false;
            
            obj.GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionZ;
            obj.GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezeRotationX;
            obj.GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezeRotationY;

            if (!obj.GetComponent<ObjectRotator>())
            {
                obj.AddComponent<ObjectRotator>();
            }
        }
        routine = null;
    }

    public void DidPressBack()
    {
        // Back is ignored while an item is still flying, so Deselect cannot start mid-trip.
        if (routine == null)
        {
            Deselect();
        }
    }

    public void BackToMain()
    {
        Grid.gameManager.LoadMenu();
    }

    void OnEnable()
    {
        EventManager.Instance.AddListener<OnBackPressedEvent>(OnBackPressed);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
    }

    public void OnBackPressed(OnBackPressedEvent aEvent){
        // Back first returns a shown item to its rack; with nothing selected, it loads the menu.
        if(selected){
            Deselect();
        }
        else{
            BackToMain();
        }
    }
}
