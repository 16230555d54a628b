/*
 * Data shapes for System.Xml.Serialization. An ExUnlock root holds repeated ExUnlockInfo elements,
 * and each of those carries six strings read from child elements with the same names as its
 * properties.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

[XmlRootAttribute()]
public class ExUnlock {
    
    private List<ExUnlockInfo> exunlockinfoField;
    
    /// <summary>
    /// Sets the list at construction, so a newly built ExUnlock starts with an empty list rather
    /// than null.
    /// </summary>
    public ExUnlock() {
        this.exunlockinfoField = new List<ExUnlockInfo>();
    }
    
    /// <summary>
    /// With no name given, each list entry is written as an ExUnlockInfo element directly under the
    /// root, with no wrapping list element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<ExUnlockInfo> ExUnlockInfo {
        get {
            return this.exunlockinfoField;
        }
        set {
            this.exunlockinfoField = value;
        }
    }
}

/// <summary>
/// Every value, framecolor included, is held as a plain string. If a child element is missing from
/// the XML, the matching property stays null.
/// </summary>
public class ExUnlockInfo {
    
    private string labelField;
    
    private string itemnameField;
    
    private string framecolorField;

	// 解禁条件画面表示に関して追加.
	private string topDescriptionField;

	// 解禁条件画面表示に関して追加.
	private string botDescriptionField;
	
    private string thumbnameField;
    
    public string label {
        get {
            return this.labelField;
        }
        set {
            this.labelField = value;
        }
    }
    
    public string itemname {
        get {
            return this.itemnameField;
        }
        set {
            this.itemnameField = value;
        }
    }
    
    public string framecolor {
        get {
            return this.framecolorField;
        }
        set {
            this.framecolorField = value;
        }
    }

	// 解禁条件画面表示に関して追加.
	public string topDescription {
		get {
			return this.topDescriptionField;
		}
		set {
			this.topDescriptionField = value;
		}
	}

	// 解禁条件画面表示に関して追加.
	public string botDescription {
		get {
			return this.botDescriptionField;
		}
		set {
			this.botDescriptionField = value;
		}
	}
    
    public string thumbname {
        get {
            return this.thumbnameField;
        }
        set {
            this.thumbnameField = value;
        }
    }
}

}
