/*
 * Holds only a public ItemChoseProduct reference and has no behaviour.
 */
using UnityEngine;

public class OpenPiceControl : MonoBehaviour
{
    public ItemChoseProduct ItemChoseProduct;


}
