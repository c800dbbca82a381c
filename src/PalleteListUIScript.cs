/*
 * Its one method hides the palette list by deactivating the object it sits on.
 */
using UnityEngine;

public class PalleteListUIScript : MonoBehaviour
{
    public void DisactivatePalleteList()
    {
        gameObject.SetActive(false);
    }
}
