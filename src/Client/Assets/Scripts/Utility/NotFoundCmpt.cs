/*
 * An empty marker component; NewbieGuideParagraph.Mount will not attach a guide mark to an object
 * carrying it.
 */
using UnityEngine;

public class NotFoundCmpt : MonoBehaviour
{

}
