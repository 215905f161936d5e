/*
 * Gives subclass T one shared instance. Awake keeps the first instance and destroys the objects of
 * later duplicates. Instance falls back to searching the scene and logs an error if none exists,
 * and OnDestroy clears the reference only when the live instance goes.
 */
using UnityEngine;

public class SingletonBase<T> : MonoBehaviour where T : class {
    private static T _Instance;


    public static T Instance {
        get {
            if (_Instance == null) {
                _Instance = FindObjectOfType(typeof(T)) as T;
            }

            if (_Instance == null) {
                Debug.LogError("Es wurde versucht auf " + typeof(T) + " zuzugreifen, obwohl sich keine Instanz davon in der Szene befindet.");
            }
            return _Instance;
        }
    }

    //override the awake for Singleton
    public virtual void Awake() {
        if (_Instance == null) {
            _Instance = this as T;
        } else {
            Destroy(gameObject);
            Debug.LogWarning("Mehrere Instanzen von " + GetType() + " in der Szene \n" + "Eine Instanz wurde zerstört.");
        }
    }

    //override receiving the instance when it has been destroyed
    public virtual void OnDestroy() {
        if (_Instance == this as T)
            _Instance = null;
    }
}
