/*
 * Emits a star burst above the fairy chaser on its third update, then every 10–29 updates.
 */
using UnityEngine;

public class FloatingChaserFairy : FloatingChaser {
    int tick = 3;

    protected override void updatePos() {
        if(tick > 0) {
            tick--;
            if (tick > 0) return;
            tick = Random.Range(10, 30);
        }

        Item.LaunchStars(transform.position + new Vector3(0, 1f, 0));
    }
}
