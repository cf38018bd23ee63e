/*
 * Holds a pair of float coordinates with value equality: Equals compares x and y exactly, and
 * GetHashCode hashes their joined string forms, which Equals(Object) also compares first.
 */
using System;

public class IntVector2 : IEquatable<IntVector2>{
    public float x;
    public float y;

    public IntVector2(float x,float y) {
        this.x=x;
        this.y=y;
    }


    public bool Equals(IntVector2 other) {
        return other.x==this.x&&other.y==this.y;
    }
    public override bool Equals(Object obj) {
        if(obj==null || GetType()!=obj.GetType() || obj.GetHashCode()!=this.GetHashCode())
            return false;
        IntVector2 point=(IntVector2)obj;
        return point.x==this.x&&point.y==this.y;
    }
    public override int GetHashCode() {
        return (this.x.ToString()+this.y.ToString()).GetHashCode();
    }
}
