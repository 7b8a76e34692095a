/*
 * Tags a logging method with ButtonAttribute, giving it a custom button name.
 */
using UnityEngine;

namespace EasyButtons
{
    public class CustomEditorButtonsExample : MonoBehaviour
    {
        [Button("Custom Editor Example")]
        void SayHello()
        {
            Debug.Log("Hello from custom editor");
        }
    }
}
