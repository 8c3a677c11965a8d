using System; using System.Collections;namespace C1.FenleVel{
#if ((C1ZIP || !MODULE) && !PDFSAVE)
public class C1AnchorCollection:CollectionBase
{public int Add(C1Anchor anchor){this.InnerList.Add(anchor);return this.InnerList.Count-1;}public void Insert(int index, C1Anchor anchor){this.InnerList.Insert(index, anchor);}public void Remove(C1Anchor anchor){this.InnerList.Remove(anchor);}public int IndexOf(C1Anchor anchor){return this.InnerList.IndexOf(anchor);}public C1Anchor FindByName(string anchorName){foreach(C1Anchor anchor in this)if(anchor.Name==anchorName)return anchor;return null;}public C1Anchor this[int index] {get {return (C1Anchor)this.InnerList[index];}set{this.InnerList[index]=value;}}}
#endif
}
