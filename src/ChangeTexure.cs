/*
 * At start, gives Snake's skinned mesh the material indexed by the static inappurchase.count
 * selection.
 */
using UnityEngine;

public class ChangeTexure : MonoBehaviour
{
    public GameObject Snake;
    public Material[] Snakematerial;
    
    void Start()
    {
        this.Snake.GetComponent<SkinnedMeshRenderer>().material = Snakematerial[inappurchase.count];   
    }

 
    void Update()
    {
        
    }
}
