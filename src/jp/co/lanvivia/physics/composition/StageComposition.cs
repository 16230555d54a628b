/*
 * XML shape for stage composition rows: a root holding repeated CompositionData elements. Each row
 * has nine string properties, from index through collabopage, and every one is kept unparsed as
 * text.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

/// <summary>
/// Shares its name with the ScriptableObject StageComposition in jp.co.lanvivia.physics.data, so
/// code using both needs qualified names. The root element is &lt;StageComposition&gt;.
/// </summary>
[XmlRootAttribute()]
public class StageComposition {
    
    /// <summary>
    /// Filled with an empty list in the constructor. The unnamed XmlElement attribute on the
    /// property emits each entry as a CompositionData element directly under the root, with no
    /// wrapper.
    /// </summary>
    private List<CompositionData> compositionDataField;
    
    public StageComposition() {
        this.compositionDataField = new List<CompositionData>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<CompositionData> CompositionData {
        get {
            return this.compositionDataField;
        }
        set {
            this.compositionDataField = value;
        }
    }
}

/// <summary>
/// Each property becomes a child element of the same name. An element missing from the XML leaves
/// its property null, so readers must allow null for any column.
/// </summary>
public class CompositionData {
    
    /// <summary>
    /// index and order are both strings, so any numeric use needs parsing first. Compared as text,
    /// "10" would come before "9".
    /// </summary>
    private string indexField;
    
    private string orderField;
    
    private string purchaseField;
    
    private string snslabelField;
    
    /// <summary>
    /// lateropen, nextopen, nextopenstage, exunlock and collabopage are likewise raw strings, with
    /// no default value or validation in this class.
    /// </summary>
    private string lateropenField;
    
    private string nextopenField;
    
    private string nextopenstageField;
    
    private string exunlockField;
    
    private string collabopageField;
    
    public string index {
        get {
            return this.indexField;
        }
        set {
            this.indexField = value;
        }
    }
    
    public string order {
        get {
            return this.orderField;
        }
        set {
            this.orderField = value;
        }
    }
    
    public string purchase {
        get {
            return this.purchaseField;
        }
        set {
            this.purchaseField = value;
        }
    }
    
    public string snslabel {
        get {
            return this.snslabelField;
        }
        set {
            this.snslabelField = value;
        }
    }

    public string lateropen {
        get {
            return this.lateropenField;
        }
        set {
            this.lateropenField = value;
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
    
    public string nextopenstage {
        get {
            return this.nextopenstageField;
        }
        set {
            this.nextopenstageField = value;
        }
    }
    
    public string exunlock {
        get {
            return this.exunlockField;
        }
        set {
            this.exunlockField = value;
        }
    }
    
    public string collabopage {
        get {
            return this.collabopageField;
        }
        set {
            this.collabopageField = value;
        }
    }
}

}
