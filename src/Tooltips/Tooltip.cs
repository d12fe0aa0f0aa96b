/*
 * A window that records the frame it was created on. ShowAt generates its objects, parents them to
 * the first UI root, arranges it at the given point with its own width and height, and then
 * displays it.
 */
using UnityEngine;
using Annotations;
using Ui;
using global::App.Bindings.Sources;
using global::Dependency;
using App.Layout;

namespace Tooltips
{	
	[RegisteredName("Tooltip")]
	public class Tooltip : BaseWindow
	{
	    public int CreationFrame;

	    static Tooltip()
	    {
	        ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(Tooltip), new PropertyMetadata("Tooltip", null));
	    }
		
	    public Tooltip()
	    {
	        CreationFrame = Time.frameCount;
	    }
	    
	    public void ShowAt(Vector3 point)
	    {
	        GenerateGameObjects();
	        
	        GameObject.transform.parent = UIRoot.list[0].transform;
	        GameObject.transform.localScale = Vector3.one;
	        
	        var rect = new ArrangeRect();
	        // The point's coordinates are truncated to integers to form the arrange rectangle.
	        rect.X = (int)point.x;
	        rect.Y = (int)point.y;
	        rect.Width = Width;
	        rect.Height = Height;
	        Arrange(rect);
	        OnDisplay();
	        OnDepthChanged();
	    }
	}
}
