using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading screen's tip images by name. The art is not in this build: each is a blank
/// placeholder texture; an unknown name gives null.
/// </summary>
public class LoadingTextureManager : MonoBehaviour {
    private static LoadingTextureManager _instance;

    public static LoadingTextureManager Instance { get { return _instance; } }

    public string[] _textureNames = { "TipBarracks" };

    private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

    void Awake() {
        _instance = this;
        foreach (string textureName in _textureNames) {
            _textures[textureName] = new Texture2D(512, 256) { name = textureName };
        }
    }

    void OnDestroy() {
        _instance = null;
    }

    public Texture2D getTexture(string textureName) {
        Texture2D texture;
        return _textures.TryGetValue(textureName, out texture) ? texture : null;
    }
}
