/*
 * Describes a page element by tag, name, class, id and position, read from a Selenium element or
 * given directly. It also decides whether two such descriptions point to the same element.
 */
using System;
using OpenQA.Selenium;

namespace WebDriverCrawler.HtmlElement
{
	public class Element
	{
		private	String InternalTagName = "";
		private	String InternalName = "";
		private	String InternalClassName = "";
		private	String InternalId = "";
		private	int InternalIndex = 0;

		public Element(String _ElementTagName, String _ElementName, String _ElementClassName, String _ElementId, int _ElementIndex)
		{
			InternalName = _ElementName;
			InternalClassName = _ElementClassName;
			InternalId = _ElementId;
			InternalIndex = _ElementIndex;
			InternalTagName = _ElementTagName;
		}

		public Element(IWebElement _Element, int _ElementIndex)
		{
			InternalTagName = _Element.TagName;
			InternalClassName = Tools.GetAttributeValue(_Element, "class");
			InternalName = Tools.GetAttributeValue(_Element, "name");
			InternalId = Tools.GetAttributeValue(_Element, "id");
			InternalIndex = _ElementIndex;
		}


		public String TagName
		{
			get { return InternalTagName; }
		}

		public String ClassName
		{
			get { return InternalClassName; }
		}

		public String Id
		{
			get { return InternalId; }
		}

		public String Name
		{
			get { return InternalName; }
		}

		public int Index
		{
			get { return InternalIndex; }
		}

		/// <summary>
		/// The tags must match. After that, only the first non-empty identifier of _EleToCompare
		/// decides: id, else name, else class together with index, else index alone. If the
		/// compared input has no id but has the name "q", only the names are compared. Because the
		/// compared element's fields pick the rule, swapping the two elements can change the
		/// result.
		/// </summary>
		public Boolean IsElementSimilarTo(Element _EleToCompare)
		{
			if (!_EleToCompare.TagName.Equals(TagName))
			{
				return false;
			}
			else if (_EleToCompare.Id.Length > 0)
			{
				return _EleToCompare.Id.Equals(Id);
			}
			else if (_EleToCompare.Name.Length > 0)
			{
				return _EleToCompare.Name.Equals(Name);
			}
			else if (_EleToCompare.ClassName.Length > 0)
			{
				return (_EleToCompare.ClassName.Equals(ClassName) && _EleToCompare.Index == Index);
			}
			else if (_EleToCompare.Index == Index)
			{
				return true;
			}

			return false;
		}

	}
}
