/*
 * Links a body object to its CEnemy and to the model CEnemy.Create shows.
 */
using UnityEngine;

public class CEnemyBody : MonoBehaviour
{
    public CEnemy mpEnemy;
    public GameObject mpEnemyObj;
}
