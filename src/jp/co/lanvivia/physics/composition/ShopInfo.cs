/*
 * XML shape for shop items: a ShopInfo root holding repeated Item elements. Each Item has an
 * integer id plus string fields for name, price, frame colour, descriptions, thumbnail, key, an
 * apply type with four parameters, sku and consume type.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.composition
{

[XmlRootAttribute()]
public class ShopInfo {
    
    /// <summary>
    /// Created in the constructor, so a new ShopInfo starts with an empty Item list.
    /// </summary>
    private List<Item> itemField;
    
    public ShopInfo() {
        this.itemField = new List<Item>();
    }
    
    /// <summary>
    /// Each entry is serialized as an Item element directly under ShopInfo, with no wrapper
    /// element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute()]
    public List<Item> Item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }
}

public class Item {
    
    /// <summary>
    /// This is the only non-string field, and the serializer parses it as an integer. An empty or
    /// non-numeric id element makes deserialization throw, while a missing id element leaves the
    /// value at 0.
    /// </summary>
    private int idField;
    
    private string itemnameField;
    
    /// <summary>
    /// price is text here, although IAPItemInformation.price is a uint, so a value such as "120"
    /// has to be parsed before it can be used as a number.
    /// </summary>
    private string priceField;
    
    private string framecolorField;
    
    private string itemDescriptionField;
    
    private string freeDescriptionField;
    
    private string thumbnameField;
    
    private string keyField;
    
    private string applyTypeField;
    
    /// <summary>
    /// param1 to param4 are generic string slots, and nothing in this class ties their meaning to
    /// applyType.
    /// </summary>
    private string param1Field;
    
    private string param2Field;
    
    private string param3Field;

	private string param4Field;

	/// <summary>
	/// sku and consumeType are strings like every field except id, so an absent element leaves them
	/// null.
	/// </summary>
	private string skuField;
	private string consumeTypeField;

    public int id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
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
    
    public string price {
        get {
            return this.priceField;
        }
        set {
            this.priceField = value;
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
    
    public string itemDescription {
        get {
            return this.itemDescriptionField;
        }
        set {
            this.itemDescriptionField = value;
        }
    }
    
    public string freeDescription {
        get {
            return this.freeDescriptionField;
        }
        set {
            this.freeDescriptionField = value;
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
    
    public string key {
        get {
            return this.keyField;
        }
        set {
            this.keyField = value;
        }
    }
    
    public string applyType {
        get {
            return this.applyTypeField;
        }
        set {
            this.applyTypeField = value;
        }
    }
    
    public string param1 {
        get {
            return this.param1Field;
        }
        set {
            this.param1Field = value;
        }
    }
    
    public string param2 {
        get {
            return this.param2Field;
        }
        set {
            this.param2Field = value;
        }
    }
    
    public string param3 {
        get {
            return this.param3Field;
        }
        set {
            this.param3Field = value;
        }
    }

	public string param4 {
		get {
			return this.param4Field;
		}
		set {
			this.param4Field = value;
		}
	}

	public string sku {
		get {
			return this.skuField;
		}
		set {
			this.skuField = value;
		}
	}

	public string consumeType {
		get {
			return this.consumeTypeField;
		}
		set {
			this.consumeTypeField = value;
		}
	}
}

}
