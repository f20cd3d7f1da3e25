/*
 * Lets the player pick up the nearest weapon or shield within 3 units of the hand. Each frame it
 * finds an item on itemLayer and maps the clone's name to gunnum. On E, if this object has exactly
 * one child, it instantiates the matching prefab from items, parents it here, copies ammo where
 * the item has it and destroys the world item. The static hasgunnum records the last pickup for
 * other scripts, such as CanvasDirector. POI drops everything by disabling pickup and forwarding
 * to the held item.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour
{

    public GameObject[] items;
    Collider2D circleCol;
    public Transform handpos;
    GameObject inhandObj;
    public LayerMask itemLayer;
    bool InMyHand;
    public int gunnum;
    /// <summary>
    /// Static and shared by all scripts. It is 0 when nothing is held and 1 to 5 after a pickup.
    /// Start and POI reset it to 0.
    /// </summary>
    public static int hasgunnum;

    private void Start()
    {
        hasgunnum = 0;
        
    }

    // Update is called once per frame
    void Update()
        
   {
       // OverlapCircle returns a single collider even when several items are in range.
       circleCol = Physics2D.OverlapCircle(handpos.position,3f,itemLayer);
       
       if (circleCol != null)
       {
           inhandObj = circleCol.gameObject;
           
       }
       else
       {
           // Falling back to this object gives a name that matches no case, so gunnum becomes 0
           // and E does nothing.
           inhandObj = gameObject;
       }
      
       // Matching uses the names Unity gives to instantiated copies, ending in "(Clone)". An item
       // with any other name is ignored.
       switch (inhandObj.name)
       {
            
           case "Gun_Pistol(Clone)":
               gunnum = 1;
               break;
           case "Gun_Submachinegun(Clone)":
               gunnum = 2;
               break;
           case "Gun_Shotgun(Clone)":
               gunnum = 3;
               break;
           case "Gun_Grapplegun(Clone)":
               gunnum = 4;
               break;
           case "Item_Shield(Clone)":
               gunnum = 5;
               break;
           default:
               gunnum = 0;
               break;
       }
        
       // A pickup is allowed only while this object has exactly one child. The new item is
       // parented here, so the count becomes 2 and further pickups are blocked until that child is
       // gone. The items array is indexed as gunnum minus 1, so items needs at least five entries.
       if (Input.GetKeyDown(KeyCode.E)&& transform.childCount ==1)
       {
            switch(gunnum)
            {
                case 0:
                    break;
                case 1:
                   GameObject item1 = Instantiate(items[0], transform.position, Quaternion.identity);
                   // Carries the remaining ammo from the world item over to the held weapon.
                   item1.GetComponent<Pistol>().NumBullet = inhandObj.GetComponent<Pistol_Item>().BulletNUM;
                   item1.transform.SetParent(gameObject.transform);
                   GetComponent<AudioSource>().Play();
                   Destroy(inhandObj);
                    hasgunnum = 1;
                   break;
                case 2:
                   GameObject item2 = Instantiate(items[1], transform.position, Quaternion.identity);
                   item2.GetComponent<SubmachineGun>().NumBullet = inhandObj.GetComponent<SubmachineGun_Item>().BulletNUM;
                   item2.transform.SetParent(gameObject.transform);
                   GetComponent<AudioSource>().Play();
                   Destroy(inhandObj);
                    hasgunnum = 2;
                    break;
                case 3:
                   GameObject item3 = Instantiate(items[2], transform.position, Quaternion.identity);
                   item3.GetComponent<ShotGun>().NumBullet = inhandObj.GetComponent<Pistol_Item>().BulletNUM;
                   item3.transform.SetParent(gameObject.transform);
                   GetComponent<AudioSource>().Play();
                   Destroy(inhandObj);
                    hasgunnum = 3;
                   break;
                case 4:
                   GameObject item4 = Instantiate(items[3], transform.position, Quaternion.identity);
                   item4.transform.SetParent(gameObject.transform);
                   GetComponent<AudioSource>().Play();
                   Destroy(inhandObj);
                    hasgunnum = 4;
                   break;
                case 5:
                   GameObject item5 = Instantiate(items[4], transform.position, Quaternion.identity);
                   item5.transform.SetParent(gameObject.transform);
                   GetComponent<AudioSource>().Play();
                   Destroy(inhandObj);
                    hasgunnum = 5;
                    break;

            }
       }
   }

    public void POI()
    {
        GetComponent<PickUpItem>().enabled = false;
        if(gameObject.transform.childCount != 1)
        {
            // Child 1 is the held item, added after the existing child, and it gets its own POI
            // message. SendMessage needs a receiver on that object.
            gameObject.transform.GetChild(1).gameObject.SendMessage("POI");
        }
        hasgunnum = 0;

    }
}
