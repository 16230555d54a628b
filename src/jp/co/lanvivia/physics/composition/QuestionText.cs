/*
 * XML shape for question texts: a QuestionText root holding repeated TextInfo elements. Each
 * TextInfo carries id, label, no and question_no, plus ten more string fields named ja through kr,
 * all kept as raw strings.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

[XmlRootAttribute()]
public class QuestionText {
    
    /// <summary>
    /// Backing list for the TextInfo property. The constructor sets it, so a freshly constructed
    /// object returns an empty list from the getter until a caller assigns something else.
    /// </summary>
    private List<TextInfo> textInfoField;
    
    public QuestionText() {
        this.textInfoField = new List<TextInfo>();
    }
    
    /// <summary>
    /// An unnamed XmlElement attribute makes each entry a TextInfo element placed directly under
    /// the QuestionText root, one per list item, in list order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<TextInfo> TextInfo {
        get {
            return this.textInfoField;
        }
        set {
            this.textInfoField = value;
        }
    }
}

/// <summary>
/// Each public property maps to a child element of the same name. An element missing from the XML
/// leaves that property null.
/// </summary>
public class TextInfo {
    
    private string idField;
    
    private string labelField;
    
    /// <summary>
    /// no and question_no are strings, so nothing here parses or orders them as numbers. Compared
    /// as text, "10" sorts before "9".
    /// </summary>
    private string noField;
    
    private string question_noField;
    
    /// <summary>
    /// The ten fields ja, en, fr, it, de, es, pr, zh, tw and kr all follow the same plain get/set
    /// pattern, with no defaults or checks.
    /// </summary>
    private string jaField;
    
    private string enField;
    
    private string frField;
    
    private string itField;
    
    private string deField;
    
    private string esField;
    
    private string prField;
    
    private string zhField;
    
    private string twField;

    private string krField;
    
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
    
    public string no {
        get {
            return this.noField;
        }
        set {
            this.noField = value;
        }
    }
    
    public string question_no {
        get {
            return this.question_noField;
        }
        set {
            this.question_noField = value;
        }
    }
    
    public string ja {
        get {
            return this.jaField;
        }
        set {
            this.jaField = value;
        }
    }
    
    public string en {
        get {
            return this.enField;
        }
        set {
            this.enField = value;
        }
    }
    
    public string fr {
        get {
            return this.frField;
        }
        set {
            this.frField = value;
        }
    }
    
    public string it {
        get {
            return this.itField;
        }
        set {
            this.itField = value;
        }
    }
    
    public string de {
        get {
            return this.deField;
        }
        set {
            this.deField = value;
        }
    }
    
    public string es {
        get {
            return this.esField;
        }
        set {
            this.esField = value;
        }
    }
    
    public string pr {
        get {
            return this.prField;
        }
        set {
            this.prField = value;
        }
    }
    
    public string zh {
        get {
            return this.zhField;
        }
        set {
            this.zhField = value;
        }
    }
    
    public string tw {
        get {
            return this.twField;
        }
        set {
            this.twField = value;
        }
    }

    public string kr {
        get {
            return this.krField;
        }
        set {
            this.krField = value;
        }
    }
}

}
