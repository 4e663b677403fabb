// Stand-in for the Facebook sign-in facade: logged in only when a user id is set on it (the
// example's scene sets one), with that user's friends; Share only prints what it would post.
using System.Collections.Generic;
using UnityEngine;

public class FacebookFacade : MonoBehaviour {
    public string _pUserId { get; set; }

    public List<string> _friendIds = new List<string>();

    public bool _pIsLoggedIn { get { return _pUserId != null; } }

    public bool _pIsFriendsListValid { get { return _pIsLoggedIn && _friendIds.Count > 0; } }

    void Awake() {
        Facades<FacebookFacade>.Instance = this;
    }

    public void Share(string name, string caption, string summary, string url, string imageUrl) {
        Debug.Log("Facebook: share [" + name + "] [" + caption + "] [" + summary + "] " + url + " " + imageUrl);
    }
}
