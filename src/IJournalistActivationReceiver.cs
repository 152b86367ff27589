/*
 * Receives green or red signals tagged with the sender's grid coordinates.
 */
using UnityEngine;
public interface IJournalistActivationReceiver {
    void GoGreen(int senderX, int senderY);
    void GoRed(int senderX, int senderY);
}
