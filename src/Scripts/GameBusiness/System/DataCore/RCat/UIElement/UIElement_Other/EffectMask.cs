/*
 * Clips an effect's renderers to a RectMask2D area by writing the mask's world rectangle into each
 * material's _ClipRect and setting _UseClipRect. It refreshes on every ScrollRect value change
 * while a listener is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EffectMask : MonoBehaviour {
    private List<Material> mMaterial = new List<Material>();

    private RectMask2D mMask2D;
    private ScrollRect mScrollRect;

    private bool mIsSet;

    public void Init(RectMask2D mask2D, ScrollRect scrollRect, int orderLayer) {

        // Renderers sort one above orderLayer. Renderer.materials returns per-renderer material
        // instances, which OnDestroy destroys.
        foreach(Renderer render in this.GetComponentsInChildren<Renderer>()) {
            render.sortingOrder = orderLayer + 1;
            mMaterial.AddRange(render.materials);
        }

        mMask2D = mask2D;
        mScrollRect = scrollRect;

    }

    public void SetListener() {
        // mIsSet keeps the listener from being added twice. The clip is applied once right away
        // instead of waiting for the first scroll.
        if(!mIsSet) {
            mIsSet = true;
            SetClip(Vector2.zero);
            mScrollRect.onValueChanged.AddListener(SetClip);
        }
    }

    public void ReleaseListener() {
        if(mIsSet) {
            mIsSet = false;
            mScrollRect.onValueChanged.RemoveListener(SetClip);
        }
    }

    private void OnDestroy() {
        foreach(Material m in mMaterial) {
            Destroy(m);
        }
    }

    private void SetClip(Vector2 value) {
        if(mMask2D == null) {
            return;
        }
        if(mScrollRect == null) {
            return;
        }

        Vector3[] corners = new Vector3[4];
        mMask2D.GetComponent<RectTransform>().GetWorldCorners(corners);

        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order, so
        // this packs minX, minY, maxX, maxY.
        Vector4 v = new Vector4(corners[0].x, corners[0].y, corners[2].x, corners[2].y);

        foreach(Material m in mMaterial) {
            m.SetVector("_ClipRect", v);
            m.SetFloat("_UseClipRect", 1);
        }
    }
}
