/*
 * Component holding one inspector string, STRING.
 */
using UnityEngine;

public class tx_LOC : MonoBehaviour
{
    public string STRING;

        void OnEnable()
        {
    }


}
