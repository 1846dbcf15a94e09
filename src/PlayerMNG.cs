/*
 * Lazily creates one PlayerMNG on its own GameObject, kept across scene loads, and adds coin
 * amounts to the Coins total stored in PlayerPrefs.
 */
using UnityEngine;

public class PlayerMNG : MonoBehaviour
{
	private static PlayerMNG mInstance;

    public static PlayerMNG Instance
    {
        get{
            if (mInstance == null)
            {
                GameObject obj = new GameObject("PlayerMNG");
                mInstance = obj.AddComponent<PlayerMNG>();
                DontDestroyOnLoad(obj);
            }
            return mInstance;
        }
    }

    public void UpdateCoins(int coins)
    {
        // A missing key counts as 0, and a negative amount subtracts: a stored 50 plus -20 saves
        // 30.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + coins);
    }
}
