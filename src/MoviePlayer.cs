using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource), typeof(GUITexture))]
public class MoviePlayer : MonoBehaviour {
    public string url = "http://videos.example/Unity/BoneHealing.ogv";
    
    public virtual IEnumerator Start() {
        var www = new WWW(url);
        var movieTexture = www.movie;
        while (!movieTexture.isReadyToPlay) {
            Debug.Log("movieTexture.isReadyToPlay is " + movieTexture.isReadyToPlay + ".");
            yield return null;
        }
        var gt = GetComponent<GUITexture>();
        gt.texture = movieTexture;
        // A zero scale makes the GUITexture size come only from pixelInset, so the movie shows at
        // its native pixel size.
        transform.localScale = Vector3.zero;
        transform.position = new Vector3(0.5f, 0.5f, 0);
        var pixelInset = gt.pixelInset;
        // Rect is a struct, so the edits are made on a copy and assigned back. A 640-wide movie
        // gives xMin -320 and xMax 320, centred on the screen middle.
        pixelInset.xMin = -movieTexture.width / 2;
        pixelInset.xMax = movieTexture.width / 2;
        pixelInset.yMin = -movieTexture.height / 2;
        pixelInset.yMax = movieTexture.height / 2;
        gt.pixelInset = pixelInset;
        var aud = GetComponent<AudioSource>();
        aud.clip = movieTexture.audioClip;
        movieTexture.Play();
        // Starting the clip right after the texture keeps sound in step with the picture.
        aud.Play();
    }
}
