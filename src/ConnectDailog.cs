using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.Networking;

public class ConnectDailog : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public void FbOnClick ()
    {

    }

    /// <summary>
    /// Dismisses the dialog by deactivating its own GameObject.
    /// </summary>
    public void NoneOnClick ()
    {
        gameObject.SetActive(false);
    }
}
