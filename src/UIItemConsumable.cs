/*
 * Base for consumable shop slots; subclasses override name, description, price, refresh and
 * purchase, and the defaults return empty strings or zero, or do nothing.
 */
using UnityEngine;

public class UIItemConsumable : MonoBehaviour
{
    public virtual string GetItemName()
    {
        return string.Empty;
    }
    
    public virtual string GetItemDesc()
    {
        return string.Empty;
    }
    
    public virtual int GetPrice()
    {
        return 0;
    }
    
    public virtual void UpdateUI()
    {
        
    }
    
    public virtual void Purchase()
    {
        
    }
}
