/*
 * XML shape for tutorial settings: a TutorialSetting root holding repeated SettingDataInfo
 * elements, each with label, tutorialNum and nextopen strings.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

[XmlRootAttribute()]
public class TutorialSetting {
    
    /// <summary>
    /// Created empty by the constructor. The attribute on the property writes the entries as
    /// SettingDataInfo elements with no wrapper.
    /// </summary>
    private List<SettingDataInfo> dataInfoField;
    
    public TutorialSetting() {
        this.dataInfoField = new List<SettingDataInfo>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<SettingDataInfo> SettingDataInfo {
        get {
            return this.dataInfoField;
        }
        set {
            this.dataInfoField = value;
        }
    }
}

public class SettingDataInfo {
    
    private string labelField;
    
    /// <summary>
    /// tutorialNum and nextopen are strings, so a value such as "3" stays text here. An absent
    /// element leaves the property null.
    /// </summary>
    private string tutorialNumField;
    
    private string nextopenField;
    
    public string label {
        get {
            return this.labelField;
        }
        set {
            this.labelField = value;
        }
    }
    
    public string tutorialNum {
        get {
            return this.tutorialNumField;
        }
        set {
            this.tutorialNumField = value;
        }
    }
    
    public string nextopen {
        get {
            return this.nextopenField;
        }
        set {
            this.nextopenField = value;
        }
    }
}

}
