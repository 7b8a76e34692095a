/*
 * Activates every GameObject in the objects array when EnableAll is called; its Unity callbacks
 * are empty.
 */
using UnityEngine;

public class ObjectsEnabler : MonoBehaviour
{
    public GameObject[] objects;

    void Awake()
    {
        
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EnableAll()
    {
        // An empty array leaves everything unchanged.
        if(objects.Length > 0)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].SetActive(true);
            }
        }
    }
}
