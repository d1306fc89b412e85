/*
 * Turns a one-finger drag into a flick of food. When a drag starts, a ray from the main camera
 * picks the touched object. On the first move, or when the finger's path crosses an object, a
 * force along the swipe is applied to that object's parent rigidbody. hasCollided allows one push
 * per gesture until ClearDrag runs at the gesture's end. Drags that start over the HUD, or with a
 * finger index other than fingerIndex, are marked invalid and ignored, and the first valid drag
 * switches the screen manager to the in-game screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragObject : MonoBehaviour {

    private static DragObject _instance;
    /// <summary>
    /// Looks up the scene's DragObject once and caches it in _instance for later reads.
    /// </summary>
    private static DragObject Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (DragObject)FindObjectOfType(typeof(DragObject));
            }
            return _instance;
        }
    }

    public GameContentManager screenManager;
    public float cameraDistance = 10f;
    public float forceToApply = 300f;
    public int fingerIndex = 0; 
    public LayerMask layersToTest;
    public string[] layersToIgnore;
    public string cameraLayer;
    Vector2 lastPosition;
    Collider foodCollider;
    Vector3 startPointInObject;
    /// <summary>
    /// dragValid is cleared when a drag begins on the HUD or with the wrong finger. firstDrag makes
    /// only the first accepted drag since Start call ChangeToInGame.
    /// </summary>
    bool dragValid = true, firstDrag = true;

    Camera hudCamera;
    int _cameraLayerMask;

    private List<int> _layersToIgnore;

    private int dragFingerIndex = -1;

    bool hasCollided;

    void Awake()
    {
        _layersToIgnore = new List<int>();
        for (int i = 0; i < layersToIgnore.Length; i++)
        {
            _layersToIgnore.Add(LayerMask.NameToLayer(layersToIgnore[i]));
        }

        // Bit mask with only the named layer's bit set, as Physics.Raycast expects; for example
        // layer 5 gives 32. CollidingWithHud uses it.
        _cameraLayerMask = 1 << LayerMask.NameToLayer(cameraLayer);

        // Removed again in OnDestroy so a destroyed object is not called on reset.
        GameCycle.OnGameReset += OnGameReset;

        ClearDrag();

        // Requires a DragRecognizer on the same GameObject; all gesture phases arrive through
        // OnDrag.
        gameObject.GetComponent<DragRecognizer>().OnGesture += OnDrag; 
    }

    void OnDestroy()
    {
        GameCycle.OnGameReset -= OnGameReset;
        gameObject.GetComponent<DragRecognizer>().OnGesture -= OnDrag; 
    }

    void Start () 
    {
        firstDrag = true;
        hudCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer(cameraLayer));
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Rerunning Start re-arms firstDrag, so the next drag after a reset switches to the in-game
    /// screen again, and it fetches the HUD camera again.
    /// </summary>
    void OnGameReset()
    {
        Start();
    }

    void Update () 
    {
    }

    void OnGameResumed()
    {
        ClearDrag();
        Start();
    }



    /// <summary>
    /// A Started phase from any finger takes over dragFingerIndex. Later phases count only for that
    /// finger: Updated moves the drag, and any other phase ends it and clears the drag state.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
          FingerGestures.Finger finger = gesture.Fingers[0]; 
    
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            dragFingerIndex = finger.Index;
            OnDragBegin(finger.Index, finger.Position, finger.StartPosition);
        }
        else if (finger.Index == dragFingerIndex)
        {
            if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                OnDragMove(finger.Index, finger.Position, finger.StartPosition);
            }
            else
            {
                dragFingerIndex = -1;
                ClearDrag();
            }
        }
    }

    void OnDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        // Marking the drag invalid makes OnDragMove ignore every update until ClearDrag resets
        // dragValid when the gesture ends.
        if (!IsValidIndex(fingerIndex) || CollidingWithHud(fingerPos))
        {
            dragValid = false;
            return;
        }

        if (firstDrag)
        {
            firstDrag = false;
            screenManager.ChangeToInGame();
        }

        lastPosition = fingerPos;

        //Press
        Ray ray = Camera.main.ScreenPointToRay(lastPosition);
        RaycastHit hit;

        // No movement
        if (!Physics.Raycast(ray, out hit, cameraDistance, layersToTest))
        {
            // Leaving foodCollider null sends later moves down the linecast path in OnDragMove
            // instead of the pressed-object path.
            foodCollider = null;
            return; 
        }

        // A hit on an ignored layer picks nothing, so the swipe can still push food it crosses
        // later.
        if (!IsValidLayer(hit.collider.gameObject.layer))
        {
            return;
        }

        foodCollider = hit.collider;
        // Offset from the object's pivot to the touched point, flattened in z. OnDragMove adds it
        // back so the force lands where the finger pressed even if the object has moved.
        startPointInObject = hit.point - foodCollider.transform.position;
        startPointInObject.z = 0;
    }

    void OnDragMove(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (!dragValid || !IsValidIndex(fingerIndex))
        {
            return;
        }

        //Press
        if (foodCollider != null)
        {
            // A pressed object is pushed on the first move, along the direction from the gesture's
            // start to the finger. foodCollider is then cleared so this branch runs only once per
            // drag.
            Drag(foodCollider.gameObject, foodCollider.transform.position + startPointInObject, (fingerPos - startPos).normalized);
            foodCollider = null;
            return;
        }

        //Drag
        Vector3 start = Camera.main.ScreenToWorldPoint(new Vector3(lastPosition.x, lastPosition.y, cameraDistance));
        Vector3 end = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, cameraDistance));

        RaycastHit hit;
        if (Physics.Linecast(start, end, out hit, layersToTest) && 
            IsValidLayer(hit.collider.gameObject.layer) &&
            !hasCollided)
        {
            Drag(hit.collider.gameObject, hit.point, (fingerPos - lastPosition).normalized);
        }

        // Updating every move keeps each linecast to the latest segment of the swipe.
        lastPosition = fingerPos;
    }

    void OnDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        ClearDrag();
    }

    void ClearDrag()
    {
        hasCollided = false;
        dragValid = true;
        foodCollider = null;
    }

    bool IsValidIndex(int index)
    {
        return index == fingerIndex;
    }

    bool IsValidLayer(int layer)
    {
        return !_layersToIgnore.Contains(layer);
    }

    bool CollidingWithHud(Vector2 position)
    {
        // Casts through the HUD camera against only the HUD layer, so world objects never count as
        // HUD hits.
        return Physics.Raycast(hudCamera.ScreenPointToRay(position), Mathf.Infinity, _cameraLayerMask);
    }

    /// <summary>
    /// The collider's parent must exist; a Food on the parent is marked Touched, which lets
    /// OpenMouth react to it. Gravity is switched off and velocity zeroed so the swipe force alone
    /// sets the flight.
    /// </summary>
    void Drag(GameObject go, Vector3 hitPoint, Vector2 direction)
    {
        if (hasCollided)
        {
            return;
        }

        hasCollided = true;

        Food food = go.transform.parent.GetComponent<Food>();
        if (food)
            food.Touched = true;

        ObjectDrag objectDrag = go.GetComponent<ObjectDrag>();

        objectDrag.parentRigidbody.useGravity = false;
        objectDrag.parentRigidbody.velocity = Vector3.zero;
        objectDrag.parentRigidbody.AddForceAtPosition(direction * forceToApply, hitPoint);
    }
}
