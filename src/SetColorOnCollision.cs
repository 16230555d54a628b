/*
 * Tints the sprite of whatever enters this object's trigger or collision, filtered by the NAME or
 * TAG rule of its QuestionElementObject, and remembers each sprite's original color in colorPool.
 * On exit the color comes back only when isUnavailableOnExit is set; otherwise it stays tinted
 * until the question's reset delegate restores every stored color and empties the pool. Nothing
 * happens outside the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetColorOnCollision : MonoBehaviour {

    public Color color;

    Dictionary<SpriteRenderer, Color> colorPool = new Dictionary<SpriteRenderer, Color>();

    void Start() {

        // Outside the game no reset delegate is registered, matching the IsInGame checks that make
        // SetColor and ClearColor do nothing.
        if (!ExtendUtil.IsInGame()) { return; }
        GameObject.FindObjectOfType<QuestionBase>().RegisterResetDelegate(OnReset);
    }

    void OnTriggerEnter2D(Collider2D collider) {

        SetColor(collider);
    }

    void OnCollisionEnter2D(Collision2D collision) {

        SetColor(collision.collider);
    }

    void OnTriggerExit2D(Collider2D collider) {

        ClearColor(collider);
    }

    void OnCollisionExit2D(Collision2D collision) {

        ClearColor(collision.collider);
    }

    void OnReset() {

        foreach (var target in colorPool) {

            target.Key.color = target.Value;
        }

        colorPool.Clear();
    }

    void ClearColor(Collider2D collider) {

        if (!ExtendUtil.IsInGame()) { return; }

        QuestionElementObject _component = gameObject.GetComponent<QuestionElementObject>();

        if(_component == null) { return; }
        if(!_component.isUnavailableOnExit) { return; }

        SpriteRenderer _renderer = collider.gameObject.GetComponent<SpriteRenderer>();

        // Sprites never tinted here are left alone.
        if(_renderer == null || !colorPool.ContainsKey(_renderer)) { return; }

        _renderer.color = colorPool[_renderer];
        colorPool.Remove(_renderer);
    }

    void SetColor(Collider2D collider) {

        if (!ExtendUtil.IsInGame()) { return; }

        QuestionElementObject _component = gameObject.GetComponent<QuestionElementObject>();

        if(_component == null) { return; }
        // For NAME and TAG compare types a non-matching collider is skipped; other compare types
        // tint every collider that has a sprite.
        if (_component.compareAttribute == QuestionElement.CompareType.NAME && collider.gameObject.name != _component.targetAttribute) { return; }

        if (_component.compareAttribute == QuestionElement.CompareType.TAG) {

            Debug.LogWarning(collider.gameObject.tag + " / " + _component.targetAttribute);

            if (collider.gameObject.tag != _component.targetAttribute) { return; }
        }

        SpriteRenderer _renderer = collider.gameObject.GetComponent<SpriteRenderer>();

        // A collider without a sprite has nothing to tint.
        if(_renderer == null) { return; }

        // Only the first entry stores a color, so a second enter while already tinted keeps the
        // true original rather than the tint.
        if(!colorPool.ContainsKey(_renderer)) {

            colorPool.Add(_renderer, _renderer.color);
        }

        _renderer.color = color;
    }
}
