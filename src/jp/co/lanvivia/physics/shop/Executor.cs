/*
 * Base for purchase effects: each executor keeps the item information it was built with and
 * applies it in Exec.
 */
using jp.co.lanvivia.physics.data;

namespace jp.co.lanvivia.physics.shop
{
public abstract class Executor
  {
    protected readonly data.IAPItemInformation Item;

    public Executor(data.IAPItemInformation _item)
    {
      Item = _item;
    }

    public abstract void Exec();

    protected static readonly string NULL = "NULL";
  }
}
