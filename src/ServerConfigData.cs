/*
 * Describes the XML shape of the server configuration for XmlSerializer: a root holding
 * NoAdGameTime and a ServerTasks element. ServerTasks holds repeated TaskItem elements, whose five
 * integer values are stored as XML attributes. MultiLanguageDesc likewise maps one integer
 * attribute per language.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ServerConfigData
{
    [XmlElement]
    public int NoAdGameTime;
    [XmlElement]
    public ServerTasks ServerTasks;
}



[Serializable]
public class ServerTasks
{
    [XmlElement]
    public List<TaskItem> TaskItem;
}


[Serializable]
public class TaskItem
{
    [XmlAttribute]
    public int TaskIndex;
    [XmlAttribute]
    public int TaskType;
    [XmlAttribute]
    public int TaskValue;
    [XmlAttribute]
    public int LocationIndex;
    [XmlAttribute]
    public int ThemeVersion;
}

public class MultiLanguageDesc
{
    [XmlAttribute]
    public int English;
    [XmlAttribute]
    public int French;
    [XmlAttribute]
    public int German;
    [XmlAttribute]
    public int Italian;
    [XmlAttribute]
    public int Japanese;
    [XmlAttribute]
    public int Portuguese;
    [XmlAttribute]
    public int Chinese;
    [XmlAttribute]
    public int Traditional;
}
