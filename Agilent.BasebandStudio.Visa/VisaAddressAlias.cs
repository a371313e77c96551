global using Address = Agilent.BasebandStudio.Visa.Address;
