/*
 * Wanders the object between randomly chosen fly points at a random speed, tilting it toward the
 * side it is heading. Each time it is enabled, it restarts at a random start point.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
    public Transform[] PosStart;
    public Transform[] PosFly;

    private int indexStart;
    private int indexFly;
    private float speed = 2;
    private float rota;

    void OnEnable()
    {
        // The integer Random.Range gives 0 to 999, and the modulo keeps the index in range; with
        // three points, 742 % 3 = 2.
        indexStart = Random.Range(0, 1000) % PosStart.Length;
        gameObject.transform.position = PosStart[indexStart].position;
        indexFly = Random.Range(0, 1000) % PosFly.Length;
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position = Vector3.MoveTowards(transform.position, PosFly[indexFly].position, Time.deltaTime * speed);
        gameObject.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, rota), Time.deltaTime);
        // This exact comparison succeeds because MoveTowards lands exactly on the target once the
        // target is within one step.
        if (transform.position == PosFly[indexFly].position) {
            indexFly = Random.Range(0, 1000) % PosFly.Length;
            // The integer overload excludes the maximum, so the speed is only ever 1 or 2.
            speed = Random.Range(1, 3);
            // When both x values are equal, the previous tilt is kept.
            if (transform.position.x < PosFly[indexFly].position.x) {
                rota = 10;
            } else if (transform.position.x > PosFly[indexFly].position.x) {
                rota = -10;
            }
        }
    }
}
