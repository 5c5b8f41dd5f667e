using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {
    void Start()
    {
        StartApp.StartAppWrapper.loadAd();
    }

    void Update()
    {
        // On Android, the Back is reported as the Escape key.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The app quits only when the StartApp wrapper does not handle the back press.
            if (! StartApp.StartAppWrapper.onBackPressed(this.gameObject.name))
            {
                exit();
            }
        }
    }

    void exit()
    {
        Application.Quit();
    }
}
