/*
 * Handles keyboard rotation of this object and click-to-preview on roots. Every frame, A and D
 * turn the object about z within ±maxRotation of upright. A left click casts a ray at the cursor,
 * and on an interactable Root it spawns a preview child and centres the camera on it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] public SO_RootTypes RootTypes;
    public float maxRotation;
    public float rotationSmoothness;

    int indexRootSelection = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        RotateRoot();
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            ChooseRoot();
        }
    }

    void ChooseRoot()
    {
        // A zero-length ray only hits a collider that lies under the cursor point.
        RaycastHit2D rayHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (rayHit.collider != null && rayHit.collider.CompareTag("Root"))
        {
            Root selectedRoot = rayHit.collider.GetComponent<Root>();

            if (selectedRoot.canInteract)
            {
                // The preview is the first prefab in RootTypes. It is parented to the clicked
                // root, and then FindYourRoots refreshes that root's cached children so they
                // include it.
                PreviewRoot(ref selectedRoot);
            }
        }
    } 
    
   void PreviewRoot(ref Root parentRoot)
    {
        GameObject previewRoot = Instantiate(RootTypes.root[0], parentRoot.transform.position, Quaternion.identity);
        previewRoot.transform.SetParent(parentRoot.transform);
        parentRoot.FindYourRoots();

        // The camera keeps its own z so its depth to the scene does not change.
        Camera.main.transform.position = new Vector3(previewRoot.transform.position.x, previewRoot.transform.position.y, Camera.main.transform.position.z);
    }

    /// <summary>
    /// The step is per frame, not scaled by deltaTime. eulerAngles.z lies in [0,360), so the
    /// allowed band is z ≤ maxRotation or z &gt; 360 − maxRotation.
    /// </summary>
    void RotateRoot()
    {
        
        //------------------------------------------
        // rotate clockwise 
        //-----------------------------------------

        if (Input.GetKey(KeyCode.A))
        {
            transform.Rotate(new Vector3(0, 0, -rotationSmoothness));
            // With maxRotation 30, a turn that lands z at 329 is snapped to 330.5, half a degree
            // inside the band.
            if (Mathf.Round(transform.eulerAngles.z) <= 360 - maxRotation && Mathf.Round(transform.eulerAngles.z) > maxRotation)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 360.5f - maxRotation));
            }
        }

        //------------------------------------------
        // rotate counter-clockwise
        //-----------------------------------------

        if (Input.GetKey(KeyCode.D))
        {
            transform.Rotate(new Vector3(0, 0, rotationSmoothness));
            // With maxRotation 30, z at 31 snaps back to 29.5.
            if (Mathf.Round(transform.eulerAngles.z) > maxRotation
                && Mathf.Round(transform.eulerAngles.z) <= 360 - maxRotation)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, maxRotation - 0.5f));
            }
        }
    }
}
