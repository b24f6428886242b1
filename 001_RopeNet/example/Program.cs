/*
 * Console demo: a TextBinding pairs a Label with a Person and Update is called once; then Text and
 * Age are changed in turn, and the label's Text is printed after each change.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Rope.Net;

// Binds a label's Text to a person's Text: a change of Text reaches the label, a change of Age does not.
var person = new Person { Text = "Ada" };
var label = new Label();
new TextBinding(label, person).Update();

person.Text = "Grace";
Console.WriteLine($"Text changed to Grace: label shows {label.Text}");
person.Age = 42;
Console.WriteLine($"Age changed to 42: label still shows {label.Text}");

public class HasText
{
    public virtual string Text { get; set; }
}

public class Label : HasText
{
}

public class Person : HasText, INotifyPropertyChanged
{
    private int age;

    public event PropertyChangedEventHandler PropertyChanged;

    public override string Text
    {
        get => base.Text;
        // The value is stored before PropertyChanged fires, so a listener that reads Text gets the
        // new value.
        set { base.Text = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text))); }
    }

    public int Age
    {
        get => age;
        set { age = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Age))); }
    }
}

public class TextBinding : IBindable<Label, Person, string>
{
    public TextBinding(Label view, Person model)
    {
        // The label is held only weakly, while the person is held strongly.
        viewRef = new WeakReference<Label>(view);
        modelRef = model;
    }

    public WeakReference<Label> viewRef { get; }

    public Person modelRef { get; }

    /// <summary>
    /// The selector reads Text alone, so a change to Age names a property it does not use.
    /// </summary>
    public Expression<Func<Person, string>> modelMemberSelector { get; } = person => person.Text;
}
