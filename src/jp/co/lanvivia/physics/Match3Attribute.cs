/*
 * Shared data for the physics and match-3 code: state-change trigger flags, serializable finger
 * tuning and ignore rules, and colour and emission entries keyed by a match-3 colour.
 */
using System;
using UnityEngine;

namespace jp.co.lanvivia.physics {
    /// <summary>
    /// Each member is its own bit, so triggers combine with |: Collision | Area is 5, and 0 means
    /// none.
    /// </summary>
    [Flags]
    public enum StateChangeTrigger
    {
        Collision = 1 << 0,
        Speed = 1 << 1,
        Area = 1 << 2,
        Temperature = 1 << 3,
    }

    [Serializable]
    public struct PhysicsFingerIgnore
    {
        public string layer;
        public string tag;
    }

    [Serializable]
    public struct PhysicsFingerParam
    {
        public float rootDistance;
        public bool rootMaxDistanceOnly;
        public float mass;
        public float radius;
        public float power;
        public float velocityHoldTime;
        public float holdPower;
        public float collisionMargin;
        public float buriedTime;
        public PhysicsFingerIgnore[] disableObjects;
        public string[] ignoreTags;
        public float positionMargin;
        public bool fourceHoldMode;
        public bool defaultPinch;
    }

    /// <summary>
    /// Implicit values run from Pink = 0 to Red = 6. Unity stores serialized enums as numbers, so
    /// inserting or reordering shifts saved data.
    /// </summary>
    public enum Match3Attribute
    {
        Pink,
        Purple,
        Blue,
        Green,
        Yellow,
        Orange,
        Red
    }
    [Serializable]
    public struct Match3ColorInfo
    {
        public Match3Attribute attribute;
        public Color           color;
    }

    [Serializable]
    public struct Match3EmissionData
    {
        public float time;
        public Match3Attribute attribute;
    }
}
