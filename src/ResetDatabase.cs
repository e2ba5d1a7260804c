using UnityEngine;

public class ResetDatabase : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Deactivates its own GameObject on the first frame, so it stays hidden.
        gameObject.SetActive(false);
    }
}
