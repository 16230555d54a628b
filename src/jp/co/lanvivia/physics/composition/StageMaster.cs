/*
 * XML shape pairing stage ids with labels: a StageMaster root holding repeated StageLabel
 * elements, each with string id and label children.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

[XmlRootAttribute()]
public class StageMaster {
    
    /// <summary>
    /// Despite the name labelField, this holds StageLabel entries. It is set empty by the
    /// constructor and serialized as StageLabel elements directly under the root.
    /// </summary>
    private List<StageLabel> labelField;
    
    public StageMaster() {
        this.labelField = new List<StageLabel>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<StageLabel> StageLabel {
        get {
            return this.labelField;
        }
        set {
            this.labelField = value;
        }
    }
}

public class StageLabel {
    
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
