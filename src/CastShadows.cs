/*
 * Toggles shadow casting on child mesh renderers whose first material has a _Color alpha below 1.
 * EnableShadowCasting stores the wanted state and calls Check. Check acts only while the UI toggle
 * is on. The static projectChanged flag makes Check rebuild the renderer lists first, so a newly
 * loaded project is rescanned once and later calls reuse the cached list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class CastShadows : MonoBehaviour {
    public static CastShadows instance;

    public MeshRenderer[] allRenderers;
    public List<MeshRenderer> transpRenderers;
    bool shadowcastingEnabled = false;
    public static bool projectChanged;
    public Toggle shadowtoggle;

    // Use this for initialization
    void Start() {
        instance = this;
    }

    public void EnableShadowCasting(bool shadowsOn) {
        shadowcastingEnabled = shadowsOn;
        Check();
    }

    /// <summary>
    /// Does nothing while shadowtoggle is off, so a state stored then is only applied by a later
    /// call made while it is on.
    /// </summary>
    public void Check() {
        if (shadowtoggle.isOn) {
            if (projectChanged) {
                GetRenderers();
                projectChanged = false;
            }
            if (shadowcastingEnabled) {
                print("Enabling shadows for glas");
                foreach (Renderer rend in transpRenderers) {
                    rend.shadowCastingMode = ShadowCastingMode.On;
                }
            } else if (!shadowcastingEnabled) {
                print("Disabling shadows for glas");
                foreach (Renderer rend in transpRenderers) {
                    rend.shadowCastingMode = ShadowCastingMode.Off;
                }

            }
        }
    }


    void GetRenderers() {
        allRenderers = transform.GetComponentsInChildren<MeshRenderer>();
        transpRenderers = new List<MeshRenderer>();
        foreach (MeshRenderer rend in allRenderers) {
            // Only the first material counts: an alpha of 0.5 marks the renderer transparent,
            // while 1 does not.
            if (rend.materials[0].GetColor("_Color").a < 1) {
                transpRenderers.Add(rend);
            }
        }
        print("Transparente Renderer neu eingelesen");
    }

    public void ClearLists() {
        transpRenderers = new List<MeshRenderer>();
        allRenderers = null;
    }
}
