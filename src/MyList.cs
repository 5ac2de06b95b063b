/*
 * Generic list whose XML root element is Object, the form TemplateDict deserializes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


[Serializable]
[XmlRoot("Object")]
public class MyList<T> : List<T>
{
}
