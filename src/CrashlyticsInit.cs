using UnityEngine;
using Firebase;

public class CrashlyticsInit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The continuation may run off the main thread.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {

            var dependencyStatus = task.Result;
            // Only touches the default app when dependencies are available; otherwise logs the
            // status.
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                var app = Firebase.FirebaseApp.DefaultInstance;
            }
            else
            {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
