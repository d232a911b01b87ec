/*
 * Declares interfaces for adding pickups to a tile at a given position and rotation, and for
 * moving objects by an offset.
 */
using UnityEngine;

public interface PowerupManager {
    void addMedipack(Tile t, Vector3 p, Quaternion q);
    void addX3(Tile t, Vector3 p, Quaternion q);
    void addGiftbox(Tile t, Vector3 p, Quaternion q);
    void addStar(Tile t, Vector3 p, Quaternion q);
    void addShield(Tile t, Vector3 p, Quaternion q);
}

public interface Relocatable {
    void Relocate(Vector3 dy);
}
