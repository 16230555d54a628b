/*
 * XML shape pairing sound ids with labels: a SoundMaster root holding repeated SoundLabel
 * elements, each with string id and label children.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

[XmlRootAttribute()]
public class SoundMaster {
    
    /// <summary>
    /// Despite the name labelField, this holds SoundLabel entries. The constructor makes it empty,
    /// and the attribute on the property writes each entry as a SoundLabel element under the root.
    /// </summary>
    private List<SoundLabel> labelField;
    
    public SoundMaster() {
        this.labelField = new List<SoundLabel>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<SoundLabel> SoundLabel {
        get {
            return this.labelField;
        }
        set {
            this.labelField = value;
        }
    }
}

public class SoundLabel {
    
    private string idField;
    
    private string labelField;
    
    public string id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    public string label {
        get {
            return this.labelField;
        }
        set {
            this.labelField = value;
        }
    }
}

}
