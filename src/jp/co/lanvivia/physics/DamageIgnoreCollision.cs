/*
 * Marker component: objects carrying it are skipped by damage and HP collision handling.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics{
public class DamageIgnoreCollision : MonoBehaviour {}
}
