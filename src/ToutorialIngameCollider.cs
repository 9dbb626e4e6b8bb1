/*
 * Raises first-encounter tutorial prompts for shop items. When a 2D collider carrying
 * ToutorialShopItem enters this trigger, each first-meet key that is not yet complete and matches
 * the item's tag goes through a view check. Items close enough horizontally fire
 * _gEvent.ToutorialInGameTrigged with a left or right prompt direction. Awake turns the object off
 * when tutorials are inactive.
 */
using UnityEngine;

public class ToutorialIngameCollider : MonoBehaviour {

    bool bwait;
    CircleCollider2D selfCollider;

    Vector3 cornerPos = Vector3.zero;
    viewPortStru viewport = new viewPortStru();

    public float tipsWidthScaleFilter = 0.8f;
    struct viewPortStru
    {
        public float leftborder;
        public float rightborder;
        public float bottomborder;
        public float topborder;
        public float width;
        public float height;
    }

	// Use this for initialization
	void Awake () {
        // Once the item chest prompt is done, the collider is disabled rather than the object, so
        // no trigger, the currency chest one included, fires again.
        selfCollider = GetComponent<CircleCollider2D>();

        if (!twGameProgress.GetToutorialActive())
        {
            this.gameObject.SetActive(false);

        }

        twUICanvasToutorial canvas = (twUICanvasToutorial)twUICanvasBase.GetCanvasByTag(twUICanvasTag.Toutorial);
        if (canvas.IngameColliderToutoriaCompleted(ToutorialTriggerKey.iFirstMeetItemChest))
        {
            selfCollider.enabled = false;
        }
    }

    void CheckToutorialObject(ToutorialTriggerKey key, Collider2D col)
    {
        GetScreenViewPort();

        Vector3 direction = col.transform.position - this.transform.position;
        float abs = Mathf.Abs(direction.x);
        // Example: with a viewport 10 units wide and the default 0.8, items more than 8 units away
        // horizontally are skipped.
        if (abs / viewport.width > tipsWidthScaleFilter)
        {
            return;
        }

        

        //surround level design for development, because no standard space for them
        ToutorialObjectDirection givenpos = ToutorialObjectDirection.iNULL;
        // A zero horizontal offset counts as left.
        if (direction.x > 0)
        {
            givenpos = ToutorialObjectDirection.bd_xinshouyindao003_normal_RB;
        }
        else
        {
            givenpos = ToutorialObjectDirection.bd_xinshouyindao003_normal_LB;
        }
         
        _gEvent.ToutorialInGameTrigged(key, col, givenpos);
    }

    

    
    /// <summary>
    /// Viewport point (1, 1) at the camera's distance from z = 0 gives the top-right world corner;
    /// mirroring it through the camera gives the left and bottom edges. Example: camera x 0 and
    /// corner x 5 give left -5 and width 10.
    /// </summary>
    void GetScreenViewPort()
    {
        // get right corner
        Vector3 s = Vector3.zero;
        s.x = 1;
        s.y = 1;
        s.z = Mathf.Abs(-Camera.main.transform.position.z);
        cornerPos = Camera.main.ViewportToWorldPoint(s);

        viewport.leftborder = Camera.main.transform.position.x - (cornerPos.x - Camera.main.transform.position.x);
        viewport.rightborder = cornerPos.x;
        viewport.topborder = cornerPos.y;
        viewport.bottomborder = Camera.main.transform.position.y - (cornerPos.y - Camera.main.transform.position.y);
        viewport.width = viewport.rightborder - viewport.leftborder;
        viewport.height = viewport.topborder - viewport.bottomborder;
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<ToutorialShopItem>() != null)
        {
            // The two keys are tested independently, and each needs a matching tag, so one item
            // can raise at most the key for its own tag.
            if (!twGameProgress.GetToutorialKeyComplete(ToutorialTriggerKey.iFirstMeetCurrencyChest))
                if (col.GetComponent<ToutorialShopItem>().itemtag == ToutorialShopItem.ToutorialShopItemTag.iCurrency)
                    CheckToutorialObject(ToutorialTriggerKey.iFirstMeetCurrencyChest, col);
            if (!twGameProgress.GetToutorialKeyComplete(ToutorialTriggerKey.iFirstMeetItemChest))
                if (col.GetComponent<ToutorialShopItem>().itemtag == ToutorialShopItem.ToutorialShopItemTag.iEquipedItem)
                   CheckToutorialObject(ToutorialTriggerKey.iFirstMeetItemChest, col);
        }
    }
}
