/*
 * Sets this object's local position from per-platform config lists. Awake runs only the Google
 * pass, which assigns the Offset of the first Google entry with AllDevices set. If no entry has
 * it, the position stays as authored. The offset is assigned rather than added, so it becomes the
 * absolute local position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeviceBasedPositionOffset : MonoBehaviour {
    [Serializable]
    private class AmazonConfig {
        public bool AllDevices;
        public Vector3 Offset = MathHelper.VECTOR3_ZERO;
    }
    [Serializable]
    private class GoogleConfig {
        public bool AllDevices;
        public Vector3 Offset = MathHelper.VECTOR3_ZERO;
    }
    [Serializable]
    private class iPhoneConfig {
        public bool AllGenerations;
        public iPhoneGeneration Generation;
        public Vector3 Offset = MathHelper.VECTOR3_ZERO;
    }
    [SerializeField]
    private List<AmazonConfig> m_amazon_configs;
    [SerializeField]
    private List<GoogleConfig> m_google_configs;
    [SerializeField]
    private List<iPhoneConfig> m_iphone_configs;
    private void Awake() {
        process_google();
    }
    private void process_amazon() {
        // Follows the same rule for the Amazon list: the first AllDevices entry wins, and the loop
        // then stops.
        foreach (AmazonConfig config in m_amazon_configs) {
            if (config.AllDevices) {
                base.transform.localPosition = config.Offset;
                break;
            }
        }
    }
    private void process_google() {
        foreach (GoogleConfig config in m_google_configs) {
            if (config.AllDevices) {
                base.transform.localPosition = config.Offset;
                break;
            }
        }
    }
    private void process_iphone() {
    }
}
